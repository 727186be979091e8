using UnityEngine;

/// <summary>
/// Base of the substance components added to pieces and stands. SubstanceManager copies the
/// template's parameters first, then Initialize is called.
/// </summary>
public class Substance : MonoBehaviour {

	public virtual void Initialize(){
	}
}
