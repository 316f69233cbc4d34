/*
 * Editor asset holding the terrain mesh parameters that MeshGenerator reads: height scale and
 * flattening, level of detail, smoothing and triangle alignment, and random offsets. The Range
 * attributes limit the values entered in the inspector.
 */
using UnityEngine;

namespace worldGenerator.terrain.mesh
{
    [CreateAssetMenu(fileName = "MeshSettings", menuName = "ScriptableObjects/MeshSettings")]
    public class MeshSettings : ScriptableObject
    {
        public float HeightMultiplier;
        [Range(0f, 1f)]public float StonesBoundary;

        [Range(0f, 1f)] public float FlatteringBoundary;
        public AnimationCurve MeshHeightCurve;
        public bool ApplyCurve;

        /// <summary>
        /// Read as a sampling step of 1 for 0 and of twice the value otherwise.
        /// </summary>
        [Range(0, 6)]public int LevelOfDetail;
        public Material Material;

        public bool Smoothing = false;

        public bool TrianglesSameAlign = false;
        public bool AlignShift = false;

        [Header("Randomize mesh positions:")]
        public bool XYRandomization;
        public bool CanUseNeighbourVert;

        [Range(0f, 0.5f)]
        public float XYRandomizationMax;

        [Range(0f, 1f)]
        public float SimplificationRandomization;

        [Range(0f, 0.5f)]
        public float ZFlatRandomization;
    }
}
