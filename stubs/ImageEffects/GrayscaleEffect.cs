// Stand-in for Standard Assets' GrayscaleEffect image effect; nothing is rendered, so only enabled matters.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour
{
}
