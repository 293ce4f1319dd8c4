/*
 * Exposes the GameObject that owns each implementing object.
 */
using UnityEngine;

public interface IBlowableObject
{    
    GameObject ParentObject { get; }
}
