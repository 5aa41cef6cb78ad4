using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Runs the tutorial and story dialogues. A dialogue is a DialogueEventData row: rows
/// _DialogueStart to _DialogueEnd of DialogueData, shown in order. A row with an _AppearTrigger waits
/// for that event; a row with a _HideTrigger stays until that event, a row forcing a click until the
/// event that shows the next row, any other until it is tapped.
/// A row's _ShowAction and _HideAction go to DialogueActionEvent. The object is named
/// "DialogueManager" so that blocking input leaves its canvas alone; its highlighted and
/// force-click targets stay clickable while input is blocked.
/// </summary>
public class DialogueManager : MonoBehaviour
{
    public TextMeshProUGUI dialogueText;
    public TextMeshProUGUI nameText;
    public Image characterImage;
    public RectTransform dialogueBox;
    public RectTransform arrow;

    /// <summary>
    /// Game events ("scene_loaded", "window_opened", "decor_bought", ...) that move dialogues on.
    /// </summary>
    public Action<string> DialogueEvent;
    public UnityEvent<string> DialogueActionEvent = new UnityEvent<string>();
    public event Action<DialogueDataRow> DialogueShow;
    public event Action<int> DialogueEnded;

    /// <summary>
    /// Id of the running dialogue, -1 for none.
    /// </summary>
    public int currentDialogueId = -1;
    /// <summary>
    /// Position of the current row within its dialogue, from 0.
    /// </summary>
    public int currentDialogueCounter;

    DialogueEventDataRow currentEvent;
    DialogueDataRow currentRow;
    readonly List<GameObject> highlighted = new List<GameObject>();

    public bool IsShowing
    {
        get { return gameObject.activeSelf; }
    }

    public bool IsArrowShowing
    {
        get { return arrow.gameObject.activeSelf; }
    }

    void Awake()
    {
        DialogueEvent = OnDialogueEvent;
    }

    public bool IsDialogueShown(DialogueID id)
    {
        List<bool> shown = SaveManager.playerData.privateData.dialogueShowed;
        return (int)id < shown.Count && shown[(int)id];
    }

    public bool IsDialogueShowing(DialogueID id)
    {
        return currentDialogueId == (int)id;
    }

    /// <summary>
    /// Starts the first dialogue not shown yet whose requirements hold, leaving out those that the
    /// code starts itself (CHECK_FROM_CODE).
    /// </summary>
    public void CheckForAvailableTutorial()
    {
        if (currentDialogueId != -1 || !Settings.showTutorials) return;
        DialogueEventDataRow row = DialogueEventData.Instance.AllRows.FirstOrDefault(x => !IsDialogueShown((DialogueID)x._Id)
            && !x._Requirement.Contains("CHECK_FROM_CODE") && MeetsRequirement(x));
        if (row != null) StartDialogue(row);
    }

    public void ShowDialogueIfMetRequirement(DialogueID id)
    {
        DialogueEventDataRow row = DialogueEventData.Instance.AllRows.Find(x => x._Id == (int)id);
        if (currentDialogueId == -1 && Settings.showTutorials && row != null && !IsDialogueShown(id) && MeetsRequirement(row))
            StartDialogue(row);
    }

    public void HideArrow()
    {
        arrow.gameObject.SetActive(false);
    }

    public void HideHighlight()
    {
        foreach (GameObject target in highlighted)
        {
            Core.Instance.RemoveUnblockableObject(target);
        }
        highlighted.Clear();
        Core.Instance.blockInput = false;
    }

    /// <summary>
    /// Tap on the dialogue: moves on from a row that waits for no event and forces no click.
    /// </summary>
    public void OnDialogueClicked()
    {
        if (currentRow != null && string.IsNullOrEmpty(currentRow._HideTrigger) && currentRow._ForceClickObject.Count == 0) NextRow();
    }

    bool MeetsRequirement(DialogueEventDataRow row)
    {
        return Utilities.CheckRequirements(SaveManager.playerData.publicData.currentRoom, row._Requirement);
    }

    void OnDialogueEvent(string eventName)
    {
        // A dialogue lasts while the loaded scene and save meet what started it (each one names its
        // CurrentScene): leaving its scene, or loading a save that has shown it, ends it unshown.
        if (eventName == "scene_loaded" && currentEvent != null && (IsDialogueShown((DialogueID)currentDialogueId) || !MeetsRequirement(currentEvent)))
        {
            currentRow = null;
            HideArrow();
            HideHighlight();
            gameObject.SetActive(false);
            currentDialogueId = -1;
            currentEvent = null;
        }
        if (currentDialogueId == -1)
        {
            if (eventName == "scene_loaded") CheckForAvailableTutorial();
        }
        else if (currentRow == null)
        {
            DialogueDataRow row = GetRow(currentDialogueCounter);
            if (row._AppearTrigger == eventName) ShowRow(row);
        }
        else if (currentRow._HideTrigger == eventName)
        {
            NextRow();
        }
        else if (string.IsNullOrEmpty(currentRow._HideTrigger) && currentRow._ForceClickObject.Count > 0 && GetRow(currentDialogueCounter + 1)._AppearTrigger == eventName)
        {
            NextRow();
            ShowRow(GetRow(currentDialogueCounter));
        }
    }

    void StartDialogue(DialogueEventDataRow row)
    {
        currentEvent = row;
        currentDialogueId = row._Id;
        currentDialogueCounter = 0;
        ShowOrWait();
    }

    DialogueDataRow GetRow(int counter)
    {
        return DialogueData.Instance.AllRows.Find(x => x._No == currentEvent._DialogueStart + counter);
    }

    void ShowOrWait()
    {
        DialogueDataRow row = GetRow(currentDialogueCounter);
        if (string.IsNullOrEmpty(row._AppearTrigger)) ShowRow(row);
    }

    void ShowRow(DialogueDataRow row)
    {
        currentRow = row;
        gameObject.SetActive(true);
        if (row._AboveWindow) transform.SetAsLastSibling();
        dialogueText.text = Utilities.GetTranslationText(row._Text_Key, row._Text ?? string.Empty).Replace("[PLAYER]", SaveManager.playerData.publicData.playerName);
        nameText.text = row._CharName;
        characterImage.gameObject.SetActive(row._Char_1 != "None");
        characterImage.sprite = Resources.Load<Sprite>("AllScene/Character/" + row._Char_1);
        dialogueBox.anchoredPosition = row._Position.ToVector2();
        if (!string.IsNullOrEmpty(row._SFX)) SoundManager.PlaySFX(row._SFX);
        DialogueShow?.Invoke(row);

        GameObject arrowTarget = row._Arrow.Select(FindTarget).FirstOrDefault(x => x != null);
        arrow.gameObject.SetActive(arrowTarget != null);
        if (arrowTarget != null) arrow.position = arrowTarget.transform.position;

        foreach (GameObject target in row._Highlight.Concat(row._ForceClickObject).SelectMany(x => x.Split('|')).Select(FindTarget).Where(x => x != null).Distinct())
        {
            Core.Instance.SetUnblockableObject(target);
            highlighted.Add(target);
        }
        if (highlighted.Count > 0) Core.Instance.blockInput = true;

        if (!string.IsNullOrEmpty(row._ShowAction)) DialogueActionEvent.Invoke(row._ShowAction);
    }

    void NextRow()
    {
        string hideAction = currentRow._HideAction;
        currentRow = null;
        HideArrow();
        HideHighlight();
        gameObject.SetActive(false);
        if (!string.IsNullOrEmpty(hideAction)) DialogueActionEvent.Invoke(hideAction);

        currentDialogueCounter++;
        if (currentEvent._DialogueStart + currentDialogueCounter <= currentEvent._DialogueEnd)
        {
            ShowOrWait();
            return;
        }
        int id = currentDialogueId;
        currentDialogueId = -1;
        currentEvent = null;
        SaveManager.playerData.privateData.dialogueShowed[id] = true;
        SaveManager.SaveGame();
        DialogueEnded?.Invoke(id);
    }

    /// <summary>
    /// A target is an object path, or "t:Type/../" for the first object with that component,
    /// followed by a relative path in which ".." is the parent.
    /// </summary>
    static GameObject FindTarget(string path)
    {
        if (!path.StartsWith("t:")) return GameObject.Find(path);
        string[] parts = path.Substring(2).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        MonoBehaviour found = FindObjectsOfType<MonoBehaviour>().FirstOrDefault(x => x.GetType().Name == parts[0]);
        Transform target = found != null ? found.transform : null;
        for (int i = 1; i < parts.Length && target != null; i++)
        {
            target = parts[i] == ".." ? target.parent : target.Find(parts[i]);
        }
        return target != null ? target.gameObject : null;
    }
}
