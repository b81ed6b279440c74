using System;
using System.Collections;
using UnityEngine;
using Wellezo.Zdk.ZLocalization;

/// <summary>
/// Start reads the SVToaster from the same GameObject, so this component must sit next to one.
/// </summary>
[RequireComponent(typeof(SVToaster))]
public class ToasterContent : MonoBehaviour
{
    #region Inspector
    
    /// <summary>
    /// Reference for the title label component.
    /// </summary>
    public UILabel _body = null;

    /// <summary>
    /// Reference for the invisible button component.
    /// </summary>
    public SVButtonCallDelegate _button = null;

    /// <summary>
    /// Duration that the toaster is visible (in seconds).
    /// </summary>
    public int _duration = 5;
    
    #endregion

    #region Private

    private SVToaster m_toaster = null;

    #endregion
    
    #region Event Handling

    /// <summary>
    /// Event: <see cref="SVToaster.OnTap"/>.
    /// </summary>
    public Action _onTap = null;

    /// <summary>
    /// Dismiss the toaster when the user navigates away from the page (moves from one state to another).
    /// </summary>
    public bool _dissmissOnStateChange = false;

    #endregion

    #region MonoBehaviour Methods

    private void Start()
    {
        m_toaster = GetComponent<SVToaster>();
        _button.Clicked += OnClickHandler;
        GUIFlowManager.StateChanged += GUIFlowListener;
        // The timer starts when the toaster starts. Each tap, dismiss timeout or state change can
        // call Dismiss.
        StartCoroutine(DismissTimer());
    }

    #endregion

    #region Event Handling

    private void OnClickHandler(SVButtonCallDelegate dispatchingComponent)
    {
        if(_onTap != null)
        {
            _onTap();
        }

        m_toaster.Dismiss();
    }

    #endregion

    #region Private Functions
    
    /// <summary>
    /// Times are whole Unix seconds, so with _duration 5 the toaster closes after the clock passes
    /// start+5, about 5 to 6 seconds. The loop stops waiting once spawnType becomes Spawning.
    /// </summary>
    private IEnumerator DismissTimer()
    {
        long dismissTime = SVTime.CurrentUnix() + _duration;
        while(m_toaster.spawnType != SVToaster.SpawnType.Spawning)
        {
            if(SVTime.CurrentUnix() > dismissTime)
            {
                m_toaster.Dismiss();
                yield break;
            }

            // Yields once per frame until the timeout passes or the loop ends.
            yield return 0;
        }
    }

    #endregion

    #region Events

    /// <summary>
    /// Callback for a change in states. <see cref="GUIFlowManager.StateChanged"/>
    /// </summary>
    /// <param name="fromState"></param>
    /// <param name="toState"></param>
    private void GUIFlowListener(string fromState, string toState)
    {
        if(_dissmissOnStateChange)
        {
            m_toaster.Dismiss();
        }
    }

    #endregion

    #region MonoBehaviour Methods

    private void OnDestroy()
    {
        _button.Clicked -= OnClickHandler;
        GUIFlowManager.StateChanged -= GUIFlowListener;
    }
    #endregion
}
