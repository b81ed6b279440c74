/*
 * Builds a row of checkbox prefab instances under a grid and checks the first few of them.
 * SetCompletion creates its lists on first use, adds instances until there are max of them,
 * repositions the grid, and then sets each box's state.
 */
using UnityEngine;
using System.Collections.Generic;

public class DraftPrepCheckboxes : MonoBehaviour 
{
    [Header("Prefab")]
    public GameObject checkboxPrefab;

    [Header("Grid")]
    public UIGrid checkboxGrid;

    private List<GameObject> objects;
    private List<DraftPrepCheckbox> checkboxes;

    /// <summary>
    /// Sets the amount of checkboxes that are checked and makes sure theres the right amount total
    /// created.
    /// </summary>
    public void SetCompletion(int number, int max)
    {
        if (objects == null)
        {
            objects = new List<GameObject>();
        }
        
        if (checkboxes == null)
        {
            checkboxes = new List<DraftPrepCheckbox>();
        }

        // Only grows the set; if max later shrinks, the extra boxes remain and keep their last
        // state.
        while (objects.Count < max)
        {
            GameObject obj = NGUITools.AddChild(checkboxGrid.gameObject, checkboxPrefab);
            // Zero-padded names such as "00" and "01" keep name order the same as creation order
            // for up to 100 boxes.
            obj.name = objects.Count.ToString("D2");

            DraftPrepCheckbox checkbox = obj.GetComponent<DraftPrepCheckbox>();

            objects.Add(obj);
            checkboxes.Add(checkbox);
        }

        checkboxGrid.Reposition();

        for (int i = 0; i < max; i++)
        {
            // For example, number 2 and max 4 give checked, checked, unchecked, unchecked. A
            // number at or above max checks every box.
            checkboxes[i].SetChecked(i < number);
        }
    }
}
