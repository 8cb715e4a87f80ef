/*
 * Each frame casts a ray up to 10 units long from the main camera along its view, hitting only
 * interactiveLayer. The pointer material shows whether something was hit. A left click on a hit
 * object calls PerformTap on its ITappable component.
 */
using UnityEngine;

public class TapController : MonoBehaviour
{
    public LayerMask interactiveLayer;
    public MeshRenderer interPointerRenderer;
    public Material defaultMaterial;
    public Material interactiveMaterial;

    private GameObject targetObject;

    private void Update()
    {
        GameObject mainCam = MainCam.Get().gameObject;
        Ray ray = new Ray(mainCam.transform.position, mainCam.transform.forward);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 10.0f, interactiveLayer))
        {
            interPointerRenderer.material = interactiveMaterial;
            targetObject = hit.collider.gameObject;
        }
        else
        {
            interPointerRenderer.material = defaultMaterial;
            targetObject = null;
        }

        if (Input.GetMouseButtonDown(0) && targetObject != null)
        {
            // GetComponent looks only on the hit collider's own GameObject, so the ITappable must
            // sit beside the collider.
            ITappable tappable = targetObject.GetComponent<ITappable>();

            if (tappable != null)
            {
                tappable.PerformTap();

                targetObject = null;
                tappable = null;
            }
        }
    }
}
