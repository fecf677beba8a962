/*
 * Abstract base that adds no members to BuildingsSuperClass; the resource buildings derive from
 * it.
 */
using UnityEngine;

public abstract class ResourceBuilding : BuildingsSuperClass
{
    
}
