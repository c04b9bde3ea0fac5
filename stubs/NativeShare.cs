// Stands in for the NativeShare plug-in: the phone's share sheet is not reached; it prints the
// text it would hand to it.
using UnityEngine;

public class NativeShare : MonoBehaviour
{
    public void ShareImageWithText(string text) => Debug.Log("Share sheet: " + text);
}
