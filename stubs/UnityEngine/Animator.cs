// Stand-in for UnityEngine.Animator and its companion types (Unity engine): plain .NET replacement so the game's
// scripts run off-engine. Parameters are a real value store; the played state's time runs one second per loop.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }
    public enum HumanBodyBones { Hips = 0, LeftUpperLeg = 1, RightUpperLeg = 2, LeftLowerLeg = 3, RightLowerLeg = 4, LeftFoot = 5, RightFoot = 6 }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal int full, shortHash;
        internal float time;

        public int fullPathHash { get { return full; } }
        public int shortNameHash { get { return shortHash; } }
        public float normalizedTime { get { return time; } }
        /// <summary>
        /// Every state lasts one second in this stub, while Unity gives the state's real duration
        /// in seconds, so normalizedTime here is simply seconds played times speed.
        /// </summary>
        public float length { get { return 1f; } }
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == full || h == shortHash; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        int full, shortHash;
        float baseTime, mark, spd = 1f;
        bool stopped;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }

        public float speed
        {
            get { return spd; }
            set { baseTime = Current(); mark = Time.time; spd = value; }
        }

        // FNV-1a: stable across runs, so a stored hash and a name always agree.
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char ch in name ?? "") { h ^= ch; h *= 16777619; }
            return (int)h;
        }

        float Current()
        {
            if (stopped) return baseTime;
            float now = Time.time;
            if (now < mark) mark = now;
            return baseTime + (now - mark) * spd;
        }

        void Begin(int fullHash, int shortNameHash, float normalizedTime)
        {
            if (float.IsInfinity(normalizedTime) || float.IsNaN(normalizedTime))
                normalizedTime = fullHash == full ? Current() : 0f;
            full = fullHash;
            shortHash = shortNameHash;
            baseTime = normalizedTime;
            mark = Time.time;
            stopped = false;
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        /// <summary>
        /// Any state name starts playing in this stub, while Unity looks the state up in the
        /// controller and only warns when it has no such state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            int dot = stateName.LastIndexOf('.');
            Begin(StringToHash(stateName), StringToHash(dot < 0 ? stateName : stateName.Substring(dot + 1)), normalizedTime);
        }
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            // An unknown hash is taken as both the full and short hash in this stub, while Unity
            // resolves the hash against the controller's states.
            Begin(stateNameHash, stateNameHash == full ? shortHash : stateNameHash, normalizedTime);
        }

        public void SetTime(double time) { baseTime = (float)time; mark = Time.time; }
        public void Stop() { baseTime = Current(); stopped = true; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { full = full, shortHash = shortHash, time = Current() };
        }

        /// <summary>
        /// Any parameter name is stored and read back in this stub, while Unity only keeps
        /// parameters the controller defines and warns about other names.
        /// </summary>
        public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
        public bool GetBool(string name) { bool v; bools.TryGetValue(StringToHash(name), out v); return v; }
        public void SetFloat(string name, float value) { floats[StringToHash(name)] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; floats.TryGetValue(id, out v); return v; }
        public void SetInteger(string name, int value) { ints[StringToHash(name)] = value; }

        // A child whose name holds the bone's name, else the animator's own transform.
        public Transform GetBoneTransform(HumanBodyBones bone)
        {
            // Unity returns null when the avatar is not humanoid or lacks the bone, rather than
            // falling back to the animator's own transform.
            return FindBone(transform, bone.ToString()) ?? transform;
        }

        static Transform FindBone(Transform t, string bone)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                var c = t.GetChild(i);
                if (c.name.IndexOf(bone, System.StringComparison.OrdinalIgnoreCase) >= 0) return c;
                var d = FindBone(c, bone);
                if (d != null) return d;
            }
            return null;
        }

        /// <summary>
        /// These IK and look-at setters store and move nothing, while Unity applies them to the
        /// skeleton during its IK pass.
        /// </summary>
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetLookAtWeight(float weight) { }
    }
}
