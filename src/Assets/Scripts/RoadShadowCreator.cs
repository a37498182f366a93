/*
 * Shows the parent's road mesh on this child and sorts it one order behind the parent. Awake
 * gathers both objects' components and sets the order, and Start shares the parent's mesh.
 */
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(SortingGroup))]

public class RoadShadowCreator : MonoBehaviour
{
    MeshFilter meshF_road;
    MeshFilter meshF_shadow;
    SortingGroup sgParent;
    SortingGroup sgMine;

    void Awake () 
    {
        meshF_road = this.transform.parent.GetComponent<MeshFilter>();
        meshF_shadow = this.GetComponent<MeshFilter>();
        sgParent = this.transform.parent.GetComponent<SortingGroup>();
        sgMine = this.GetComponent<SortingGroup>();
        sgMine.sortingOrder = sgParent.sortingOrder-1;
    }

    void Start () 
    {
        meshF_shadow.mesh=meshF_road.mesh;
    }
}
