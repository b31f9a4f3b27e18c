/*
 * Reuses scene nodes. Create hands out the first inactive node in the list, or copies the prefab
 * when every node is active, and then activates it. Clear deactivates the active nodes but keeps
 * them all for reuse, so the list only grows.
 */
using System.Collections.Generic;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application
{
    /// <summary>
    /// Hands out nodes that are not in use, making a new one from the prefab when all are.
    /// </summary>
    public class Pool : MonoBehaviour
    {
        [Header("Pool references")]
        public Node prefab;

        [HideInInspector]
        public List<Node> nodes = new List<Node>();

        public virtual Node Create()
        {
            // List order decides reuse: after two Creates and a Clear, the next Create returns the
            // first node again.
            var node = nodes.Find(n => !n.gameObject.activeSelf);
            if (node == null)
            {
                node = Instantiate(prefab);
                nodes.Add(node);
            }
            node.Create();
            return node;
        }

        public virtual void Clear()
        {
            foreach (var node in nodes)
            {
                if (node.gameObject.activeSelf)
                    node.Destroy();
            }
        }

        /// <summary>
        /// Pause and Resume touch every node, whether active or not.
        /// </summary>
        public virtual void Pause()
        {
            foreach (var node in nodes)
            {
                node.Pause();
            }
        }

        public virtual void Resume()
        {
            foreach (var node in nodes)
            {
                node.Resume();
            }
        }
    }
}
