/*
 * Yes-no dialog whose yes toggles the unit's guard mode: the unit leaves guard if it is guarding
 * and goes on guard otherwise; the dialog then leaves interface mode and destroys itself.
 */
using UnityEngine;

public class GuardOrLeaveCampDialog : YesNoDialogController {
    public void Start() {
        base.Start();
    }


    public override void YesButtonClicked() {
        if (_unit.Hero.GuardController.IsGuard) {
            _unit.leaveGuardMode();
        }
        else {
            _unit.goGuard();
        }


        _worldNavigator.IsInterfaceMode = false;
        Destroy(gameObject);
    }
}
