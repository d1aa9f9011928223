/*
 * Aims the attached camera at the target plus offset every frame and changes its field of view by
 * ten degrees per zoom call.
 */
using UnityEngine;


public class LookAtHook : MonoBehaviour {

 public GameObject target;

 public Vector3 offset;

 private float MaxField;

 private float MinField;

 private Camera cam;


 void Start () {
  

  cam = GetComponent<Camera>();
  
 }
 
 public void ZoomIn() {
 
  // The check comes before subtracting, so a field of view of 15 becomes 5.
  if (cam.fieldOfView > 10f){
   cam.fieldOfView -= 10f;
  }
 }

 public void ZoomOut() {


  if (cam.fieldOfView < 80f){
   cam.fieldOfView += 10f;
  }
 }

 void Update () {

  transform.LookAt(target.transform.position + offset); 

 }
}
