using UnityEngine;
using Lean.Localization;

namespace Lean.Localization
{
	// This component allows you to load localization data from a file
	public class LeanLocalizationLoaderTweaked : LeanLocalizationLoader
	{
		void Awake()
		{
			// Loading in Awake makes the data ready before other components' Start; the empty
			// Start stops a second load.
			LoadFromSource();
		}

		protected override void Start(){}
	}
}
