/*
 * Names two path kinds, Cover and Free; Cover is the zero value and the default.
 */
using System;
using UnityEngine;

namespace Belderix.Enum
{
    public enum PathType
    {
        Cover,
        Free,
    } 
}
