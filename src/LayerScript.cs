using UnityEngine;

/// <summary>
/// A screen layer; content shown in it may follow its appear and disappear steps.
/// </summary>
public class LayerScript : MonoBehaviour
{
	public interface IContentCallbacks
	{
		void ContentWillAppear();

		void ContentDidAppear();

		void ContentWillDisappear();

		void ContentDidDisappear();

		void ContentWillDestroy();
	}
}
