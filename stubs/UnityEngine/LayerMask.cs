// Stand-in for UnityEngine.LayerMask (Unity engine): plain .NET replacement so the game's scripts run off-engine.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers, then fixed numbers for the layer names the game uses.
        static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "Ground", "Obstacle", "OBPolygon", "WaterHazard", "GoalTrigger", "GUI", "NPC", "ThisSide",
            "Player0", "Player1", "Player2", "GolfBall0", "GolfBall1", "GolfBall2",
        };

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }

        /// The layer number of a name, or -1 when no layer has that name.
        public static int NameToLayer(string layerName) { return layerName == null ? -1 : Array.IndexOf(names, layerName); }

        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] ?? "" : ""; }
    }
}
