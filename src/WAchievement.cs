/*
 * Builds the achievements list window. Awake sizes the Controllers array to the row count of the
 * achievements data table. Each time the window opens, one item prefab is spawned per row under
 * ItemListContainer and initialised with its row index, so Controllers[i] matches row i.
 */
using UnityEngine;

public class WAchievement : WindowBase
{
    public RectTransform ItemListContainer;
    public GameObject ItemPrefab;
    public ParticleSystem ClaimPS;

    public AchievementItemController[] Controllers;

    private void Awake()
    {
        Controllers = new AchievementItemController[Google2u.Achievements.Instance.Rows.Count];
    }
    public override void OnWindowOpen()
    {
        for (int i = 0; i < Controllers.Length; i++)
        {
            AchievementItemController item = Instantiate(ItemPrefab, ItemListContainer, false).
                GetComponent<AchievementItemController>();
            item.Init(i);
            Controllers[i] = item;
        }
    }

    public void OnButtonClick(string btnName)
    {

    }
}
