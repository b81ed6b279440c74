/*
 * Each click reports a count of one to StatManager.Instance under the counter and category strings
 * set on this component.
 */
using UnityEngine;

public class StatTrackButton : MonoBehaviour
{
	public string _counter = null;
	public string _kingdom = null;
	public string _phylum = null;
	public string _class = null;
	public string _family = null;
	public string _genus = null;
	public string _species = null;

	void OnClick()
	{
        StatManager.Instance.TrackCount(_counter, _kingdom, _phylum, _class, _family, _genus, 1);
	}
}
