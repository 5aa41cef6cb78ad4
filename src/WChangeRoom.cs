/*
 * Builds the room list for the room-change window and hands it to the scroll view controller once,
 * in Awake. While enabled, the window listens for dialogue actions, one of which freezes the
 * scroll view. The close button closes the window.
 */
using FancyScrollView;
using System.Collections.Generic;
using UnityEngine;

public class WChangeRoom : MonoBehaviour
{
    public ClientScrollViewController scrollViewController;
    public ScrollPositionController scrollViewPositionController;
    private void Awake()
    {
        ClientRoomData.Instance.LoadExtensionAsset();
        scrollViewPositionController = GetComponent<ScrollPositionController>();
        // Order of the list: the base rows, then the extension rooms that pass the filter below,
        // then a -1 placeholder that the cell draws as coming soon.
        var datas = new List<ClientRoomDataRow>(ClientRoomData.Instance.Rows);

        var remainRoom = new List<ClientRoomDataRow>(ClientRoomData.Instance.ExtensionRows);
        var filterlist = new List<ClientRoomDataRow>();
        for (int i = 0; i < remainRoom.Count; i++)
        {
            // An extension room is listed only if its index is below
            // SaveManager.AvailableRoomCount() and its background sprite is in ClientSprites and
            // not null, since cells for rooms 3 and up take their background from there.
            if (remainRoom[i]._RoomIdx >= SaveManager.AvailableRoomCount())
                continue;

            if (ClientRoomData.Instance.ClientSprites.ContainsKey("client_bg_" + remainRoom[i]._RoomIdx) && ClientRoomData.Instance.ClientSprites["client_bg_" + remainRoom[i]._RoomIdx] != null)
                filterlist.Add(remainRoom[i]);
        }

        datas.AddRange(filterlist);
        datas.Add(new ClientRoomDataRow() { _ClientSprite = "unknown_character", _ClientName = string.Empty, _RoomIdx = -1, _Desc = string.Empty, _Requirement = new List<string>(), _RequirementRoom = 0 });
        scrollViewController.UpdateData(datas);
    }

    private void Start()
    {

    }

    private void OnEnable()
    {
        Core.Instance.dialogueManager.DialogueActionEvent.AddListener(OnDialogueActionTriggered);
    }

    private void OnDisable()
    {
        if (Core.isQuitting)
            return;

        Core.Instance.dialogueManager.DialogueActionEvent.RemoveListener(OnDialogueActionTriggered);
    }

    private void OnDialogueActionTriggered(string args)
    {
        switch (args)
        {
            case "disable_wchangeroom_scrollview":
                scrollViewPositionController.scrollSensitivity = 0;
                break;
        }
    }

    public void OnButtonClicked(string btnName)
    {
        SoundManager.PlaySFX("button_click");
        switch (btnName)
        {
            case "close":
                Core.Instance.windowManager.CloseActiveWindow(true);
                break;
        }
    }
}
