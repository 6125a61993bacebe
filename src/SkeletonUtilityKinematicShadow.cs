/*
 * Clones its own GameObject as a physics shadow when Start runs. Joints stay on the clone, while
 * the original loses its joints, rigidbodies and colliders. Clone bones that have a Rigidbody are
 * paired with original bones by boneName. Each FixedUpdate then moves the clone root to the
 * original's pose and copies the paired clone bones' local poses back onto the original bones.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;

public class SkeletonUtilityKinematicShadow : MonoBehaviour
{
    public Transform parent;
    Dictionary<Transform, Transform> shadowTable;
    GameObject shadowRoot;

    public bool hideShadow = true;

    void Start()
    {
        shadowRoot = Instantiate(gameObject);
        if (hideShadow)
            shadowRoot.hideFlags = HideFlags.HideInHierarchy;

        if (parent == null)
            shadowRoot.transform.parent = transform.root;
        else
            shadowRoot.transform.parent = parent;

        shadowTable = new Dictionary<Transform, Transform>();
        // Removes this script from the clone so the clone does not run Start itself and spawn
        // another shadow.
        Destroy(shadowRoot.GetComponent<SkeletonUtilityKinematicShadow>());

        shadowRoot.transform.position = transform.position;
        shadowRoot.transform.rotation = transform.rotation;

        // dist is the world length of the local unit X axis; with a world X scale of 2, dist is 2.
        Vector3 a = transform.TransformPoint(Vector3.right);
        float dist = Vector3.Distance(transform.position, a);

        shadowRoot.transform.localScale = Vector3.one;

        Joint[] joints = shadowRoot.GetComponentsInChildren<Joint>();
        // Compensates for the reset to unit scale: with dist 2, a connectedAnchor of (0.5,0,0)
        // becomes (1,0,0).
        foreach (Joint j in joints)
            j.connectedAnchor *= dist;

        Joint[] allJoints = GetComponentsInChildren<Joint>();
        foreach (Joint j in allJoints)
            Destroy(j);

        Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody r in rigidbodies)
            Destroy(r);

        Collider[] allColliders = GetComponentsInChildren<Collider>();
        foreach (Collider c in allColliders)
            Destroy(c);

        SkeletonUtilityBone[] utilityBones = shadowRoot.GetComponentsInChildren<SkeletonUtilityBone>();
        SkeletonUtilityBone[] allUtilityBones = GetComponentsInChildren<SkeletonUtilityBone>();
        foreach (SkeletonUtilityBone b in allUtilityBones)
        {
            if (b.gameObject == gameObject)
                continue;

            // Only clone bones that have a Rigidbody are candidates, and the first boneName match
            // wins.
            foreach (SkeletonUtilityBone sb in utilityBones)
            {
                if (sb.GetComponent<Rigidbody>() == null)
                    continue;

                if (sb.boneName == b.boneName)
                {
                    shadowTable.Add(sb.transform, b.transform);
                    break;
                }
            }
        }

        // The bone components are stripped only after pairing, because the loop above reads their
        // boneName.
        foreach (SkeletonUtilityBone b in utilityBones)
        {
            Destroy(b);
        }
    }

    void FixedUpdate()
    {
        // The clone root must carry a Rigidbody, because the GetComponent result is used without a
        // null check.
        shadowRoot.GetComponent<Rigidbody>().MovePosition(transform.position);
        shadowRoot.GetComponent<Rigidbody>().MoveRotation(transform.rotation);

        foreach (KeyValuePair<Transform, Transform> kv in shadowTable)
        {
            // Copies local values, so each pair's parent chain must match for the poses to line
            // up.
            kv.Value.localPosition = kv.Key.localPosition;
            kv.Value.localRotation = kv.Key.localRotation;
        }
    }
}
