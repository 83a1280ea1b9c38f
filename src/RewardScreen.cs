/*
 * Shows reward items one after another and clears them on close. Showing waits 1 s, then
 * instantiates each entry of rewardItems under ItemsList, popping it to 1.2 scale and back, 0.3 s
 * apart. Close empties the list and destroys the shown items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class RewardDetails
{
    public string name;
    public Sprite image;
}
public class RewardScreen : MonoBehaviour 
{
    public List<RewardItem> rewardItems;
    public RectTransform ItemsList;
    internal List<RewardDetails> rewardDetails;

    public void  ShowRewardItems()
    {
        StartCoroutine(Showing());
    }

    IEnumerator Showing()
    {
        yield return new WaitForSeconds(1);
        // Count is read on each pass, so items added with AddItem while this runs are still shown.
        for (int i = 0; i < rewardItems.Count; i++)
        {
            RewardItem item = Instantiate(rewardItems[i], ItemsList);
            LeanTween.scale(item.GetComponent<RectTransform>(), Vector3.one * 1.2f, 0.3f).setEase(LeanTweenType.easeInCubic);
            yield return new WaitForSeconds(0.3f);
            LeanTween.scale(item.GetComponent<RectTransform>(), Vector3.one, 0.3f).setEase(LeanTweenType.easeInCubic);
        }
    }
   internal void AddItem( RewardItem rewardItem)
    {
        rewardItems.Add(rewardItem);
    }

    public void Close()
    {
        rewardItems.Clear();
        Image[] _child = ItemsList.GetComponentsInChildren<Image>();
        for (int i = 0; i < _child.Length; i++)
        {
            Destroy(_child[i].gameObject);
        }
        // Deactivating the object also stops a Showing coroutine still running.
        gameObject.SetActive(false);
    }
}
