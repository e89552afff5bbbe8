// Stand-in for the Cardboard VR viewer component: only Recenter, which GameAdapter calls at Start.
// There is no head tracking here, so re-centring just turns the object back to facing forward.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    public void Recenter()
    {
        transform.localRotation = Quaternion.identity;
    }
}
