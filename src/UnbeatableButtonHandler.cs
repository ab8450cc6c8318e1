/*
 * Forwards each click to OnUnbeatable on the playUIManager member it inherits from ButtonHandler.
 */
using UnityEngine;

public class UnbeatableButtonHandler : ButtonHandler {
	
	public UnbeatableButtonHandler()
        : base()
    {
       
    }
# region method override

    public override void OnClick()
    {
        playUIManager.OnUnbeatable();
    }
}
#endregion
