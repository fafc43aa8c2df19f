/*
 * A View subclass with no members, so it keeps only the base View behaviour.
 */
using UnityEngine;

public class EmptyView : View
{

}
