/*
 * Base for scene objects that refresh their depth with UpdateZ once, at Start.
 */
using UnityEngine;

public class Thing : ObjBase
{
    void Start()
    {
        UpdateZ();
    }

}
