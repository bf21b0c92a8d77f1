/*
 * Component holding an inspector-filled array of Friend records, addressed by position.
 */
using UnityEngine;

[System.Serializable]
public class FriendList : MonoBehaviour {
    public Friend[] Id;
}
