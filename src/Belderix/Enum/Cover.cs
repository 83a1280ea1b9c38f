/*
 * Names four cover positions; None is the zero value, so it is the default.
 */
using System;
using UnityEngine;

namespace Belderix.Enum
{
    public enum Cover
    {
        None,
        Left,
        Right,
        Middle
    }
}
