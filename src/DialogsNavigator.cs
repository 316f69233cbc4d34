/*
 * Plain class, created by WorldNavigator, that opens each kind of dialog. A method asks the
 * factory for the prefab by type, instantiates it under the canvas, gets the dialog's controller
 * component, initialises it with the arguments and returns it to the caller. init must supply the
 * canvas before any show method runs, and CanvasUIController does this in its Awake.
 */
using UnityEngine;

public class DialogsNavigator
{
    private WorldNavigator _worldNavigator;
    private CanvasUIController _canvas;

    public DialogsNavigator(WorldNavigator worldNavigator)
    {
        _worldNavigator = worldNavigator;
    }

    /// <summary>
    /// Every show method parents its dialog to this canvas's transform.
    /// </summary>
    public void init(CanvasUIController canvas)
    {
        _canvas = canvas;
    }

    public LockPickDialogController showLockpickDialog(LootableContainerView lootableContainerView, Hero hero)
    {
        GameObject dialogGameObject = _worldNavigator.WorldSceneObjectsAccessor
            .DialogsFactory
            .createDialog(DialogType.LockpickMenu, _canvas.transform);

        var dialogController = dialogGameObject.GetComponent<LockPickDialogController>();
        dialogController.init(_worldNavigator, lootableContainerView, hero);
        // Uppercases whatever info text the prefab or init has left in place.
        dialogController.InfoText.text = dialogController.InfoText.text.ToUpper();
        return dialogController;
    }

    public LevelUpDialog showLevelUpDialog(Hero hero)
    {
        GameObject dialogGameObject = _worldNavigator.WorldSceneObjectsAccessor
            .DialogsFactory
            .createDialog(DialogType.LevelUpMenu, _canvas.transform);
        
        var dialogController = dialogGameObject.GetComponent<LevelUpDialog>();
        dialogController.init(_worldNavigator, hero);
        return dialogController;
    }

    public YesNoDialogController JoinLeaveSquadDialog(string title, string infoText, UnitView unit)
    {
        // Returned as its YesNoDialogController base type.
        GameObject dialogGameObject = _worldNavigator.WorldSceneObjectsAccessor.DialogsFactory.createDialog(DialogType.JoinOrLeaveSquad, _canvas.transform);
        JoinLeaveSquadDialog dialogController = dialogGameObject.GetComponent<JoinLeaveSquadDialog>();
        dialogController.init(unit, title, infoText, _worldNavigator);
        return dialogController;
    }

    public YesNoDialogController showStoryDialog(string title, string infoText, UnitView unit)
    {
        GameObject dialogGameObject = _worldNavigator.WorldSceneObjectsAccessor
            .DialogsFactory
            .createDialog(DialogType.NpcStoryDialog, _canvas.transform);
        
        StoryDialog storyDialog = dialogGameObject.GetComponent<StoryDialog>();
        storyDialog.init(unit, title, infoText, _worldNavigator);
        return storyDialog;
    }

    public YesNoDialogController ShowGuardDialog(string title, string infoText, UnitView unit)
    {
        GameObject dialogGameObject = _worldNavigator.WorldSceneObjectsAccessor
            .DialogsFactory
            .createDialog(DialogType.GuardOrLeaveCamp, _canvas.transform);
        
        GuardOrLeaveCampDialog dialogController = dialogGameObject.GetComponent<GuardOrLeaveCampDialog>();
        dialogController.init(unit, title, infoText, _worldNavigator);
        return dialogController;
    }

    public DialogController showInfoDialog(string title, string infoText)
    {
        GameObject dialogGameObject = _worldNavigator.WorldSceneObjectsAccessor.DialogsFactory.createDialog(DialogType.BaseInfoDialog, _canvas.transform);
        DialogController dialogController = dialogGameObject.GetComponent<DialogController>();
        // The info dialog gets no init call: its title and text are written here in upper case,
        // for example "Camp" becomes "CAMP", and its own Start enters interface mode.
        dialogController.Title.text = title.ToUpper();
        dialogController.InfoText.text = infoText.ToUpper();
        return dialogController;
    }

    public SoundSettingsController showSoundSettingsDialog()
    {
        GameObject dialogGameObject = _worldNavigator.WorldSceneObjectsAccessor.DialogsFactory.createDialog(DialogType.SoundSettingsDialog, _canvas.transform);
        // Receives no data; the settings component is handed back to the caller.
        return dialogGameObject.GetComponent<SoundSettingsController>();
    }
}
