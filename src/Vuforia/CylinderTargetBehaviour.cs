/*
 * Empty subclass that makes Vuforia's abstract cylinder-target behaviour usable as a component.
 */
using UnityEngine;

namespace Vuforia
{
    public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
    {
    }
}
