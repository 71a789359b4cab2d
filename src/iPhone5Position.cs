using UnityEngine;

public class iPhone5Position : MonoBehaviour {

// Use this for initialization
	void Start () {
		UIRoot uiroot = this.GetComponent<UIRoot>();
	    // Sets the design height to 960; does nothing without a UIRoot.
	    if(uiroot != null) uiroot.manualHeight = 960;		
	}
}
