/*
 * Component whose Awake does nothing; it adds no behaviour.
 */
using UnityEngine;

public class NGUITeamInfo : MonoBehaviour
{
	void Awake() {
	}
}
