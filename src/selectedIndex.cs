/*
 * Groups one set of picked names and numbers; as a struct, each copy is independent.
 */
using UnityEngine;

public struct selectedIndex
{
    public string avatar;
    public int avaModel;
    public string ani;
    public int e_ani;
    public int d_scriptFiles;
    public int d_scripts;
    public int efct;
}
