/*
 * Yes-no dialog for squad membership: yes makes an NPC join the team and any other unit leave it.
 * init adds the unit's portrait, first name and class.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class JoinLeaveSquadDialog : YesNoDialogController {
    [SerializeField] protected Image _avatar;
    [SerializeField] protected TextMeshProUGUI _name;
    [SerializeField] protected TextMeshProUGUI _className;

    public void Start() {
        base.Start();
    }

    public override void YesButtonClicked() {
        if (_unit.Hero.IsNpc) {
            _unit.JoinToTeam();
        }
        else {
            _unit.LeaveTeam();
        }

        _worldNavigator.IsInterfaceMode = false;
        Destroy(gameObject);
    }

    public override void init(UnitView unit, string title, string infoText, WorldNavigator worldNavigator) {
        base.init(unit, title, infoText, worldNavigator);
        // Keeps only the first space-separated word, in upper case: "Old Tom" becomes "OLD".
        _name.text = unit.Hero.Name.Split(' ').First().ToUpper();
        _className.text = unit.Hero.heroTypeName.ToUpper();
        // Uses the _worldNavigator that base.init sets, so the base call has to come first.
        _avatar.sprite = _worldNavigator.WorldSceneObjectsAccessor.getAvatar(unit.Hero.ViewType);
    }
}
