using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Base of a service component of which one exists per type, kept on the ServiceContainer so
    /// it survives scene loads. Plain agents are added to the container on demand (CheckAgent);
    /// UI agents come from a prefab in Resources, instantiated on the container's canvas
    /// (CheckUIAgent). A derived Awake may set agent itself, as ServiceFade does.
    /// </summary>
    public class AgentObject<T> : MonoBehaviour where T : AgentObject<T>
    {
        protected static T agent;

        public static T Instance
        {
            get
            {
                CheckAgent();
                return agent;
            }
        }

        /// <summary>
        /// Makes sure the agent exists: an existing one in the loaded scenes is taken, otherwise a
        /// new component is added to the ServiceContainer. True when the agent exists afterwards.
        /// </summary>
        protected static bool CheckAgent()
        {
            if (!agent)
            {
                agent = FindObjectOfType<T>();
            }
            if (!agent)
            {
                T added = ServiceContainer.AddComponent<T>();
                // The component's own Awake may have chosen another agent already.
                if (!agent)
                {
                    agent = added;
                }
            }
            return agent;
        }

        /// <summary>
        /// Makes sure the UI agent exists, instantiating the prefab at prefab_path (a Resources
        /// path) on the ServiceContainer canvas when it does not. True when the agent exists
        /// afterwards; false when the prefab is missing or has no T.
        /// </summary>
        protected static bool CheckUIAgent(string prefab_path)
        {
            if (agent)
            {
                return true;
            }

            var prefab = Resources.Load<GameObject>(prefab_path);
            if (!prefab)
            {
                Debug.LogError("AgentObject: no prefab at Resources/" + prefab_path + " for " + typeof(T).Name);
                return false;
            }

            GameObject obj = ServiceContainer.InstantiateUI(prefab);
            if (!agent)
            {
                // An agent that starts inactive is still found among the children.
                T[] found = obj.GetComponentsInChildren<T>(true);
                if (found.Length > 0)
                {
                    agent = found[0];
                }
            }
            return agent;
        }
    }
}
