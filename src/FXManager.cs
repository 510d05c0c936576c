/*
 * Spawns one-off effect prefabs at given positions, putting each on the "Particles" layer at unit
 * scale. Callers reach it through the static Instance, which looks up the scene's FXManager
 * lazily. Heart effects from Charm are parented to a target object and recorded in a list so
 * DestroyCharm can remove them together. That list is created in Start, so Charm and DestroyCharm
 * rely on Start having already run.
 */
using System.Collections.Generic;
using UnityEngine;
public class FXManager : MonoBehaviour
{
    public Camera cam;
    public GameObject void_tap;
    public GameObject kill_insect_tap;
    public GameObject landmine_explosion;
    public GameObject spray_smoke;
    public GameObject chrono_launch;
    public GameObject megaswatter_aim;
	public GameObject charmed;
	public GameObject honeyAera;
	public GameObject bloodPuddle;
	
	List<GameObject> charmParticles;
	
    static FXManager _instance;
    public static FXManager Instance
    {
        get
        {
            // Unity's overloaded == also treats a destroyed manager as null, so a fresh search
            // runs; the result stays null when no FXManager exists in the scene.
            if (_instance == null)
            {
                _instance = FindObjectOfType<FXManager>();
            }
            return _instance;
        }
    }

    void Start()
    {
		charmParticles = new List<GameObject> ();
    }

	public void VoidTap(Vector3 pos) {
        // Only VoidTap takes a screen position; it converts through cam, while the other spawners
        // expect world coordinates.
        Vector3 new_pos = cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0));
        GameObject go = (GameObject)Instantiate(void_tap);        
        go.transform.position = new Vector3(new_pos.x, new_pos.y, 0);
		go.transform.localScale = Vector3.one;
		go.layer = LayerMask.NameToLayer("Particles");
    }
    public void KillInsect(Vector3 pos)
    {
        GameObject go = (GameObject)Instantiate(kill_insect_tap);
        // The z is forced to 0, so every effect lands on one plane whatever depth the caller
        // passed.
        go.transform.position = new Vector3(pos.x, pos.y, 0);
		go.transform.localScale = Vector3.one;
		go.layer = LayerMask.NameToLayer("Particles");
    }
    public void LandmineExplosion(Vector3 pos)
    {
        GameObject go = (GameObject)Instantiate(landmine_explosion);
        go.transform.position = new Vector3(pos.x, pos.y, 0);
		go.transform.localScale = Vector3.one;
		go.layer = LayerMask.NameToLayer("Particles");
    }
    public void SpraySmoke(Vector3 pos)
    {
        GameObject go = (GameObject)Instantiate(spray_smoke);
        go.transform.position = new Vector3(pos.x, pos.y, 0);
		go.transform.localScale = Vector3.one;
		go.layer = LayerMask.NameToLayer("Particles");
    }
    public void ChronoLaunch(Vector3 pos)
    {
        GameObject go = (GameObject)Instantiate(chrono_launch);
        go.transform.position = new Vector3(pos.x, pos.y, 0);
		go.transform.localScale = Vector3.one;
		go.layer = LayerMask.NameToLayer("Particles");
    }
    public void MegaAim()
    {
        GameObject go = (GameObject)Instantiate(megaswatter_aim);
        // The aim effect always appears at the world origin.
        go.transform.position = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.layer = LayerMask.NameToLayer("Particles");
    }
	public void HoneyAera(Vector3 pos, float duration){
		GameObject go = (GameObject)Instantiate(honeyAera);
        // Unlike the other spawners, this keeps the caller's z.
        go.transform.position = pos;
		go.transform.localScale = Vector3.one;
		go.layer = LayerMask.NameToLayer("Particles");
    }
	public void Charm(Vector3 pos, GameObject target){
		GameObject go = (GameObject)Instantiate(charmed);
		go.name = "heart";
		// Parenting makes the heart follow the creature; its local offset is 35 units up and 1
		// unit toward negative z.
		go.transform.parent = target.transform;
		go.transform.localPosition = new Vector3(0f,35f,-1f);
		go.transform.localScale = Vector3.one;
		go.layer = LayerMask.NameToLayer("Particles");
		
		charmParticles.Add(go);
	}
	public void DestroyCharm(){
		foreach (var item in charmParticles) {
			// Unity defers Destroy until the current frame ends.
			Destroy(item);
		}
		charmParticles.Clear();
	}
}
