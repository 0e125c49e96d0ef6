using System;
using UnityEngine;

/// <summary>
/// Provides extension methods to the MonoBehavior class.
/// </summary>
public static class MonoBehaviourExtensions
{
    /// <summary>
    /// Invokes a method on a behavior after a given number of seconds. This works
    /// even if Time.timeScale is zero.
    /// </summary>
    /// <param name="pMonoBehaviour">The mono behaviour.</param>
    /// <param name="pMessage">The message name (i.e. method name) to invoke.</param>
    /// <param name="pSeconds">The seconds to wait until invoking.</param>
    public static void InvokeRealtime(this MonoBehaviour pMonoBehaviour, string pMessage, float pSeconds)
    {
        if (pMonoBehaviour == null) {
            throw new ArgumentNullException( "pMonoBehaviour" );
        }
        if (pMessage == null) {
            throw new ArgumentNullException( "pMessage" );
        }


        // Each target and message has one helper component on the target's GameObject. A repeat
        // call reuses it instead of adding another.
        InvokeRealtimeBehaviour behaviour = GetOrCreateBehaviour( pMonoBehaviour, pMessage );
        behaviour.InvokeRealtime( pMonoBehaviour, pMessage, pSeconds );
    }

    /// <summary>
    /// Cancels a scheduled (but not yet completed) Invoke method.
    /// </summary>
    /// <param name="pMonoBehaviour">The mono behaviour.</param>
    /// <param name="pMessage">The message, as given to InvokeRealtime.</param>
    public static void CancelInvokeRealtime(this MonoBehaviour pMonoBehaviour, string pMessage)
    {
        if (pMonoBehaviour == null) {
            throw new ArgumentNullException( "pMonoBehaviour" );
        }
        if (pMessage == null) {
            throw new ArgumentNullException( "pMessage" );
        }

        InvokeRealtimeBehaviour behaviour = GetBehaviour( pMonoBehaviour, pMessage );
        // If nothing was scheduled for this message, cancelling does nothing.
        if (behaviour != null) {
            behaviour.CancelInvokeRealtime();
        }
    }

    private static InvokeRealtimeBehaviour GetOrCreateBehaviour(MonoBehaviour pMonoBehaviour, string pMessage)
    {
        InvokeRealtimeBehaviour[] behaviours = pMonoBehaviour.gameObject.GetComponents<InvokeRealtimeBehaviour>();
        foreach (InvokeRealtimeBehaviour behaviour in behaviours) {
            // The target must match too, because several scripts on one GameObject may schedule
            // the same message name.
            if (behaviour.Message == pMessage && behaviour.TargetScript == pMonoBehaviour) {
                return behaviour;
            }
        }

        InvokeRealtimeBehaviour retVal = pMonoBehaviour.gameObject.AddComponent<InvokeRealtimeBehaviour>();
        retVal.Message = pMessage;
        return retVal;
    }

    private static InvokeRealtimeBehaviour GetBehaviour(MonoBehaviour pMonoBehaviour, string pMessage)
    {
        // The lookup covers the same GameObject that GetOrCreateBehaviour adds helpers to.
        InvokeRealtimeBehaviour[] behaviours = pMonoBehaviour.GetComponents<InvokeRealtimeBehaviour>();
        foreach (InvokeRealtimeBehaviour behaviour in behaviours) {
            if (behaviour.Message == pMessage && behaviour.TargetScript == pMonoBehaviour) {
                return behaviour;
            }
        }

        return null;
    }
}
