/*
 * Shows either the checked or the unchecked sprite by toggling which one is active. Start applies
 * the initial unchecked state.
 */
using UnityEngine;

public class DraftPrepCheckbox : MonoBehaviour 
{
    [Header("Sprites")]
    public UISprite spriteChecked;
    public UISprite spriteUnchecked;

    private bool m_isChecked;

	void Start () 
    {
        Refresh();
	}
    
    public void SetChecked(bool check)
    {
        m_isChecked = check;
        Refresh();
    }

    private void Refresh()
    {
        spriteChecked.gameObject.SetActive(m_isChecked);
        spriteUnchecked.gameObject.SetActive(!m_isChecked);
    }
}
