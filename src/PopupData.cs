using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Popup data class.  This should be extended to author your specific popups.
/// 
/// The use-case logic creates it, assigns the data you need to it then sends it to the PopupManager.
/// </summary>
public class PopupData
{
    /// <summary>
    /// Key/value text for the popup to read; may be null.
    /// </summary>
    public Dictionary<string, string>  dict;
    
    public PopupInstance.Callback OnConfirm;
    public PopupInstance.Callback OnClose;
    /// <summary>
    /// Defaults to true from the main constructor, so the shorter overloads always show the X
    /// button.
    /// </summary>
    public bool m_ShowXButton;

    /// <summary>
    /// Allows for setting of the priority in the event that we need to free things up due to budget
    /// 0 (lowest) - 10 (highest)
    /// </summary>
    public int priority;

    public PopupData(Dictionary<string, string> data, PopupInstance.Callback OkPressed,
        PopupInstance.Callback ClosePressed, bool showXButton = true)
    {
        OnClose = ClosePressed;
        OnConfirm = OkPressed;
        dict = data;
        m_ShowXButton = showXButton;
    }

    /// <summary>
    /// Close callback is null, so closing runs no handler.
    /// </summary>
    public PopupData(Dictionary<string, string> data, PopupInstance.Callback OkPressed) : this(data, OkPressed, null){}
    public PopupData(Dictionary<string, string> data) : this(data, null, null){}

    /// <summary>
    /// Nothing happens if the object is null or has no PopupInstance component.
    /// </summary>
    public void SetData(GameObject popup )
    {
        if (popup != null)
        {
            PopupInstance p = popup.GetComponent<PopupInstance>();
            if (p != null)
            {
                p.Init(this);
            }
        }
    }
}
