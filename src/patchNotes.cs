using UnityEngine;

// the patch notes; menuManager.buildSettings enables them only outside beta builds
public class patchNotes : MonoBehaviour {
}
