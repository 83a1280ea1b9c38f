/*
 * One reward row showing a name and image, whose image tweens to one of two spots depending on
 * whether the prize is cash.
 */
using UnityEngine;
using UnityEngine.UI;
public class RewardItem : MonoBehaviour
{
    public Text itemName;
    public Image itemImage;
    public MysteryBox.Prize prizeType;

    public void SetDetails(string _name, Sprite _image)
    {
        itemName.text = _name;
        itemImage.sprite = _image;
    }

    public void SaveInInventory()
    {
        if (prizeType == MysteryBox.Prize.cash)
        {
            // The cash target is built from the screen size, 10 units in from its top-right; every
            // other prize goes to (0, -200).
            LeanTween.move(itemImage.GetComponent<RectTransform>(), new Vector2(Screen.width - 10, Screen.height - 10), 0.5f).setEaseInOutElastic();
        }
        else
        {
            LeanTween.move(itemImage.GetComponent<RectTransform>(), new Vector2(0, -200), 0.5f).setEaseInOutElastic();
        }
    }
}
