using UnityEngine;

/// <summary>
/// This code maintains a prefab instantiated throughout all levels.
/// </summary>
public class KeepPrefabForAllLevels : MonoBehaviour 
{
    public Transform SecureKeysManager;
	
	private void Awake () 
	{
	    // The copy is found by name, so the rename below keeps later scene loads from making a
	    // second one.
	    if (GameObject.Find("SecureKeysManager") == null)
	    {
	        Transform prefabInstance = Instantiate(this.SecureKeysManager, Vector3.zero, Quaternion.identity);
            prefabInstance.name = "SecureKeysManager";
            // Kept across scene loads.
            DontDestroyOnLoad(prefabInstance.gameObject);
	    }
	}
}
