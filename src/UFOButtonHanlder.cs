/*
 * A ButtonHandler whose click override is empty, so clicks do nothing.
 */
using UnityEngine;

public class UFOButtonHanlder : ButtonHandler {

    public UFOButtonHanlder()
        : base()
    {
       
    }

    public override void OnClick()
    {
    }
}
