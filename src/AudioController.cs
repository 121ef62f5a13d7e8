using UnityEngine;

/// <summary>
/// Lets go of the voice clips that the last round loaded through Resources; Sound_1 then loads its
/// own for the new round.
/// </summary>
public static class AudioController {

	public static void Release() {
		Resources.UnloadUnusedAssets();
	}
}
