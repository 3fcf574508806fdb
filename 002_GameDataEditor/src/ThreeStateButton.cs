using System.Collections.Generic;	//表示引入List扩展.
using UnityEngine;
using UnityEngine.UI;




/// <summary>
/// A button with three states, includes a state of'been selected, 
/// a state of'script points have no attention, 
/// a state of'script points have attention. 
/// if choosed ,selectedimage will be displayed, 
/// && pointred will be invisible; else
/// if choosed == false && choosedbefore == true (means 
/// this button have been choosed, then reset the button choosed to 
/// false). the pointred will be changed and the illumination 
/// always playing till click this button
/// </summary>
public class ThreeStateButton : MonoBehaviour
{
	public Button _button;
	public Image redPoint;        
	public GameObject selectedObj;		// if selected,the button will be changed
	public GameObject unSelectedObj;
	public bool choosed;

	/// <summary>
	/// If the 'Select Area' is a child Transform, then use this to set 
	/// all of the references
	/// </summary>
	public void Reset()
	{
		// Unity calls Reset when the component is added or reset in the editor. Children named
		// "RedPoint" and "SelectedImage" must exist or Find returns null and this throws.
		// unSelectedObj is not filled here.
		_button = this.GetComponent<Button>();
		redPoint = this.transform.Find("RedPoint").GetComponent<Image>();
		selectedObj = this.transform.Find("SelectedImage").gameObject;
	}

	/// <summary>
	/// If choosed ,selectedimage will be displayed, 
	/// && pointred will be invisible; else.
	/// </summary>
	/// <param name="setChoosed"></param> Boolean value
	[ContextMenu("SetChoosed")]
	public void SetChoosed(bool setChoosed = true)
	{		
		// The selected and unselected objects are always set opposite to each other.
		UnlockTypePanel.ToggleOjectActive (selectedObj, setChoosed);
		UnlockTypePanel.ToggleOjectActive (unSelectedObj, !setChoosed);
		if (redPoint) {
			// This toggles the Image component, while SetResPoint and SetLight toggle its
			// GameObject. Both must be on for the red point to show.
			redPoint.enabled = !setChoosed;
		}
		choosed = setChoosed;
	}	

	/// script's points have no attention,
	/// the pointred will be changed 
	public void SetResPoint(bool setEnable)
	{
		if (redPoint) {
			redPoint.gameObject.SetActive (setEnable);
		}
	}

	/// the illumination
	/// always playing till click this button
    public void SetLight(bool isLight=true)
    {
        if (isLight)
        {
            // redPoint must be assigned here, since this method does not check for null. The
            // activeSelf checks only skip redundant SetActive calls.
            if (!redPoint.gameObject.activeSelf)
            {
                redPoint.gameObject.SetActive(isLight);
            }
        }
        else
        {
            if (redPoint.gameObject.activeSelf)
            {
                redPoint.gameObject.SetActive(isLight);
            }
        }
    }




    /// <summary>
    /// set array of ThreeStateButton Chosed.
    /// </summary>
    /// <param name="setChoosed"></param>
    public static void SetChoosed(List<ThreeStateButton> list, bool setChoosed = true) {
		// Null entries are skipped.
		for (int i = 0; i < list.Count; i++) {
			if (list [i] != null) {
				list [i].SetChoosed (setChoosed);
			}
		}
	}


	/// <summary>
	/// set a list of ThreeStateButton Chosed.
	/// </summary>
	/// <param name="flag"></param>
	/// <param name="array"></param>
	public static void SetChoosed(bool flag, params ThreeStateButton[] array) {  //传入的是数组列表，也可以单个放入
        for (int i = 0; i < array.Length; i++) {//循环遍历，如果数据不为空，启动设置站位的方法
			if (array [i] != null) {
				array [i].SetChoosed (flag);
			}
		}
	}

	/// <summary>
	/// set array ResPoint.
	/// </summary>
	/// <param name="setEnable"></param>
	public void SetResPoint(List<ThreeStateButton> list, bool setEnable)
	{
		// This is an instance method, but it acts only on the list entries, not on this button.
		for (int i = 0; i < list.Count; i++) {
			if (list [i] != null) {
				list [i].SetResPoint (setEnable);
			}
		}
	}

	/// <summary>
	/// set array Light.
	/// </summary>
	/// <param name="isLight"></param>
	/// <param name="list"></param>
	public void SetLight(List<ThreeStateButton> list, bool isLight = true)
    {
        // This is an instance method, but it acts only on the list entries, not on this button.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                list[i].SetLight(isLight);
            }
        }
    }


    /// <summary>
    /// set a list of Light.
    /// </summary>
    /// <param name="flag"></param>
    /// <param name="array"></param>
    public static void SetLight(bool flag, params ThreeStateButton[] array)
    {  //传入的是数组列表，也可以单个放入
        for (int i = 0; i < array.Length; i++)
        {//循环遍历，如果数据不为空，启动设置站位的方法
            if (array[i] != null)
            {
                array[i].SetLight(flag);
            }
        }
    }
}
