/*
 * Editor menu action naming children nameHead plus index from startIndex: "Car" and 1 give Car1,
 * Car2.
 */
using UnityEngine;

class NameBySiblingIndex : MonoBehaviour {

    public int startIndex;
    public string nameHead = string.Empty;

    [ContextMenu("ReNameChild")]
	public void ReNameChild()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).name = nameHead + (startIndex+i);
        }
    }
}
