/*
 * A trap with no behaviour of its own; all of it comes from Trap.
 */
using UnityEngine;

using  DarkTonic.MasterAudio;
public class door : Trap
{

}
