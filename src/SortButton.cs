/*
 * Drives a sort header button through a small state machine. Activate cycles the state, and
 * SetState recolours the label, shows or hides one arrow sprite, and picks a localized caption.
 * Callers use the returned state to sort, and INACTIVE is reached only through SetState.
 */
using UnityEngine;
using System.Collections.Generic;
using Wellezo.Zdk.ZLocalization;

public class SortButton : MonoBehaviour
{
    public enum SortButtonStates
    {
        BUTTON_STATE_INACTIVE = 0,
        BUTTON_STATE_SORTDOWN = 1,
        BUTTON_STATE_SORTUP = 2,
        BUTTON_STATE_SORTOTHER = 3
    };

    public UILabel SortButtonLabel;
    public UISprite SortButtonArrow;

    public bool AllowThirdSortOption = false;
    public List<string> mLabelTexts;

    Color32 ActiveColor = new Color32(232, 205, 20, 255);
    Color32 InactiveColor = new Color32(180, 180, 180, 255);

    Vector3 SortDownScale = new Vector3(1.0f, 1.0f, 1.0f);
    /// <summary>
    /// A negative Y scale mirrors the arrow sprite vertically, so one sprite serves both
    /// directions.
    /// </summary>
    Vector3 SortUpScale = new Vector3(1.0f, -1.0f, 1.0f);

    SortButtonStates buttonState = SortButtonStates.BUTTON_STATE_INACTIVE;


    public SortButtonStates GetState()
    {
        return buttonState;
    }


    /// <summary>
    /// With the third option, the order is OTHER to DOWN to UP to OTHER, and INACTIVE goes to
    /// OTHER. Without it, the order is DOWN to UP to DOWN, and INACTIVE or OTHER go to DOWN.
    /// </summary>
    public SortButtonStates Activate()
    {
        if (this.AllowThirdSortOption)
        {
            if (this.buttonState == SortButtonStates.BUTTON_STATE_SORTOTHER)
            {
                this.SetState(SortButtonStates.BUTTON_STATE_SORTDOWN);
            }
            else if (this.buttonState == SortButtonStates.BUTTON_STATE_SORTDOWN)
            {
                this.SetState(SortButtonStates.BUTTON_STATE_SORTUP);
            }
            else
            {
                this.SetState(SortButtonStates.BUTTON_STATE_SORTOTHER);
            }
        }
        else
        {
            if (this.buttonState == SortButtonStates.BUTTON_STATE_SORTDOWN)
            {
                this.SetState(SortButtonStates.BUTTON_STATE_SORTUP);
            }
            else
            {
                this.SetState(SortButtonStates.BUTTON_STATE_SORTDOWN);
            }
        }

        return this.buttonState;
    }

    /// <summary>
    /// The state is stored first because SetText reads buttonState to choose the caption.
    /// </summary>
    public void SetState(SortButtonStates state)
    {
        this.buttonState = state;

        switch (this.buttonState)
        {
            case SortButtonStates.BUTTON_STATE_INACTIVE:
                this.SortButtonLabel.color = this.InactiveColor;
                this.SortButtonArrow.gameObject.SetActive(false);
                break;

            case SortButtonStates.BUTTON_STATE_SORTDOWN:
                this.SortButtonLabel.color = this.ActiveColor;
                this.SortButtonArrow.transform.localScale = this.SortDownScale;
                this.SortButtonArrow.gameObject.SetActive(true);
                break;

            case SortButtonStates.BUTTON_STATE_SORTUP:
                this.SortButtonLabel.color = this.ActiveColor;
                this.SortButtonArrow.transform.localScale = this.SortUpScale;
                this.SortButtonArrow.gameObject.SetActive(true);
                break;

            case SortButtonStates.BUTTON_STATE_SORTOTHER:
                this.SortButtonLabel.color = this.ActiveColor;
                // OTHER has no direction, so the arrow is hidden while the label stays
                // highlighted.
                this.SortButtonArrow.gameObject.SetActive(false);
                break;
        }

        this.SetText();
    }

    private void SetText()
    {
        if (this.mLabelTexts == null || this.mLabelTexts.Count == 0)
        {
            return;
        }

        // The caption index equals the enum's numeric value, from INACTIVE at 0 to OTHER at 3.
        int index = 0;
        
        switch (this.buttonState)
        {
            case SortButtonStates.BUTTON_STATE_INACTIVE:
                index = 0;
                break;
            case SortButtonStates.BUTTON_STATE_SORTDOWN:
                index = 1;
                break;
            case SortButtonStates.BUTTON_STATE_SORTUP:
                index = 2;
                break;
            case SortButtonStates.BUTTON_STATE_SORTOTHER:
                index = 3;
                break;
        }

        // A shorter list keeps the current text. For example, with two entries, UP at index 2
        // leaves the previous caption.
        if (this.mLabelTexts.Count > index)
        {
            // Entries are keys passed to ZLoc.T with "NFLScreen", not the text shown directly.
            this.SortButtonLabel.text = ZLoc.T("NFLScreen", this.mLabelTexts[index], null);
        }
    }
}
