/*
 * A plain Trap subclass that adds no behaviour of its own.
 */
using UnityEngine;

public class lajitong_2 : Trap
{
}
