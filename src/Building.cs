using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A building on the board that the zombies attack part by part. Its hit points are those its
/// parts have left.
/// </summary>
public class Building : MonoBehaviour
{
    [SerializeField] private bool _isAttackable = true;
    [SerializeField] private List<BuildingPart> _buildingParts = new List<BuildingPart>();

    public bool IsAttackable { get { return _isAttackable; } }

    public List<BuildingPart> BuildingParts { get { return _buildingParts; } }

    public int HitPoints { get { return _buildingParts.Sum(part => part.HitPoints); } }
}
