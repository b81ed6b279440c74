// Replacement for the SDK's constants: the label colours (needs the engine's Color).
using UnityEngine;

namespace Wellezo.Zdk
{
	public static partial class WellezoConstants
	{
		public static readonly Color kWhite = Color.white;
		public static readonly Color kLightGray = new Color(0.75f, 0.75f, 0.75f);
		public static readonly Color kGray = Color.gray;
		public static readonly Color kYellow = Color.yellow;
	}
}
