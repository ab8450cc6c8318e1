/*
 * Declares an empty Property subclass for Bull that adds no behavior of its own.
 */
using UnityEngine;

public class Test_Property : Property<Bull>
{

}
