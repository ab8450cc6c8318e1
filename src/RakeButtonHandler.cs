/*
 * Button handler for the rake prop that adds nothing to ButtonHandler.
 */
using UnityEngine;

public class RakeButtonHandler : ButtonHandler {

}
