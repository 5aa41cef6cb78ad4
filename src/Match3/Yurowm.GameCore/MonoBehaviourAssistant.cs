/*
 * Exposes the global MonoBehaviourAssistant under the Yurowm.GameCore namespace, unchanged.
 */
using UnityEngine;

namespace Yurowm.GameCore {
	public class MonoBehaviourAssistant<T> : global::MonoBehaviourAssistant<T> where T : MonoBehaviour {
	}
}
