/*
 * Helpers that walk a GameObject's transform hierarchy depth-first to send a message, set the
 * layer, toggle renderers or set material render queues, plus helpers that instantiate a prefab
 * and return a component of the clone. Every recursive helper handles the given object first and
 * then calls itself for each direct child.
 */
using UnityEngine;

namespace EVDAFEN
{
    public static class GameObjectUtility
    {
        public static void RecursiveSendMessage(this GameObject pObject, string pMessage)
        {
            RecursiveSendMessage(pObject.transform, pMessage);
        }

        public static void RecursiveSendMessage(Transform pObject, string pMessage)
        {
            // DontRequireReceiver lets objects without a matching method be skipped silently
            // instead of logging an error.
            pObject.SendMessage(pMessage, SendMessageOptions.DontRequireReceiver);
            for (int i = 0; i < pObject.GetChildCount(); ++i)
            {
                RecursiveSendMessage(pObject.GetChild(i), pMessage);
            }
        }

        public static T InstantiateAndGetComponent<T>(this GameObject pPrefab) where T : Component
        {
            GameObject instance = (GameObject)Object.Instantiate(pPrefab);
            if (instance == null)
            {
                return null;
            }

            // Only the clone's root object is searched for T, not its children.
            T component = instance.GetComponent<T>();
            if (component == null)
            {
                // A clone without T is destroyed so no stray instance stays in the scene; Unity
                // carries out the destroy at the end of the frame.
                Object.Destroy(instance);
                return null;
            }
            return component;
        }

        public static T Instantiate<T>(this T pPrefabComponent) where T : Component
        {
            // Instantiating a component clones its whole GameObject and returns the clone's
            // matching component.
            return Object.Instantiate(pPrefabComponent) as T;
        }

        /// <summary>
        /// There is no null check here, so a null object throws NullReferenceException.
        /// </summary>
        public static void SetLayerRecursively(GameObject pObject, int pLayer)
        {
            pObject.layer = pLayer;
            foreach (Transform t in pObject.transform)
            {
                SetLayerRecursively(t.gameObject, pLayer);
            }
        }

        public static void SetVisibleRecursively(GameObject pRoot, bool pVisible)
        {
            if (pRoot == null)
            {
                return;
            }

            SetVisibleRecursively(pRoot.transform, pVisible);
        }

        /// <summary>
        /// Only Renderer.enabled changes, so objects stay active and their scripts and colliders
        /// keep running while hidden.
        /// </summary>
        public static void SetVisibleRecursively(this Transform pRoot, bool pVisible)
        {
            if (pRoot == null)
            {
                return;
            }

            Renderer renderer = pRoot.GetComponent<Renderer>();
            if (renderer != null)
            {
                renderer.enabled = pVisible;
            }

            foreach (Transform child in pRoot)
            {
                SetVisibleRecursively(child, pVisible);
            }
        }

        public static void SetRenderQueueRecursively(GameObject pObject, int pRenderQueue)
        {
            // sharedMaterial is the material asset itself, so the new queue also applies to every
            // other renderer using that material.
            Renderer r = pObject.renderer;
            if (r != null)
            {
                if (r.sharedMaterial != null)
                {
                    r.sharedMaterial.renderQueue = pRenderQueue;
                }
            }

            foreach (Transform child in pObject.transform)
            {
                SetRenderQueueRecursively(child.gameObject, pRenderQueue);
            }
        }
        /// <summary>
        /// Set the render queue for all objects in the tree. If any objects of type T are in the tree, they
        /// will also have their material clone before setting the render queue.
        /// </summary>
        /// <typeparam name="T">The type component to check for to clone materials for.</typeparam>
        /// <param name="pObject">The root object to iterate from.</param>
        /// <param name="pRenderQueue">The renderqueue to set.</param>
        public static void SetRenderQueueRecursivelyAndCloneForType<T>(GameObject pObject, int pRenderQueue) where T : Component
        {
            Renderer r = pObject.renderer;
            if (r != null)
            {
                // Objects without T change the shared material, just as SetRenderQueueRecursively
                // does.
                if (pObject.GetComponent<T>() == null)
                {
                    if (r.sharedMaterial != null)
                    {
                        r.sharedMaterial.renderQueue = pRenderQueue;
                    }
                }
                else
                {
                    // Reading material gives this renderer its own copy the first time, so the
                    // queue set for objects with T is not shared with others.
                    if (r.material != null)
                    {
                        r.material.renderQueue = pRenderQueue;
                    }
                }
            }

            foreach (Transform child in pObject.transform)
            {
                SetRenderQueueRecursivelyAndCloneForType<T>(child.gameObject, pRenderQueue);
            }
        }
    }
}
