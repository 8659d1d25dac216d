/*
 * Tracks one ring's encounter with the player and drives its Animator flags. Entering the trigger
 * sets enteredRing, and a physical collision sets hit once per use. Leaving the trigger decides
 * the outcome: with no hit, the ring is passed, spawns its flourish particle and starts
 * WaitAndPrint. WaitAndPrint clears all per-use state and deactivates the object, and that makes
 * the ring free for ObjectPooler to hand out again. While the object is active in the hierarchy,
 * Update also registers it with RingManager on every frame.
 */
using UnityEngine;
using System.Collections;

public class HitRing : MonoBehaviour {

    public bool hit;
    public bool enteredRing;
    public bool passed;
    private Animator _anim;
    public GameObject RingFlorish;
    public bool active;
    public int testValue;
	public int count;
	public int counter2;
    float tempTime;

    // Use this for initialization
    void Start () {
        _anim = GetComponent<Animator>();
        RingFlorish = Resources.Load("Particles/RingFlorish") as GameObject;
        }

    // Update is called once per frame
    void Update() {
        // While the Animator's SpawnFlorish flag is true, Collected is cleared and another
        // WaitAndPrint is started on every frame.
        if (_anim.GetBool("SpawnFlorish"))
        {
			_anim.SetBool("Collected",false);
            StartCoroutine("WaitAndPrint");
        }
		if (hit == false){
			_anim.SetBool ("Hit", false);
			count = 0;
				
				}
        // count rises on each frame that both flags hold, so Hit is set only on the first such
        // frame; count goes back to 0 once hit clears.
        if(hit && enteredRing)
        {
            count++;
            if (count == 1)
            {
                _anim.SetBool("Hit", true);

            }

            if (count < 1)
            {
                _anim.SetBool("Hit", false);
            }
        }

        if (gameObject.activeInHierarchy) {
            active = true;
            RingManager.Singleton.AddRing(this);
        } else{
            active = false;
            RingManager.Singleton.RemoveRing(this);
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag.Equals("Player"))
        {
			counter2++;
			// counter2 is reset when the ring goes back to the pool, so only the first collision
			// with the player in each use sets hit.
			if(counter2==1){
		hit = true; 
            _anim.SetBool("Hit",true);
			}
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag.Equals("Player"))
        {
            print("Player Entered zone");

            enteredRing = true;
        }
    }

    /// <summary>
    /// Hit and count are cleared on any collider's exit; only the player's exit chooses between the
    /// hit and passed outcomes.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
		count = 0;
		_anim.SetBool ("Hit", false);
        if (col.gameObject.tag.Equals("Player"))
        {
            _anim.SetBool("Hit", false);
            if (hit == true)
            {
                print("You were hit");
                StopCoroutine("WaitAndPrint");
            }
            else
            {
                print("You made it");
                _anim.SetBool("Collected", true);
                passed = true;
                Instantiate(RingFlorish, this.transform.position, this.transform.rotation);
                StartCoroutine("WaitAndPrint");
				count = 0;
				_anim.SetBool ("Hit", false);
            }
        }
    }

    /// <summary>
    /// Any collision ending also starts WaitAndPrint, so a ring the player struck is reset and
    /// deactivated about half a second later as well.
    /// </summary>
    void OnCollisionExit()
    {
        _anim.SetBool("Hit", false);
        StartCoroutine("WaitAndPrint");
    }

    /// <summary>
    /// The first wait resumes no sooner than the next frame, so passed stays true for about a
    /// frame; the rest of the state is reset half a second later, just before the object is
    /// deactivated.
    /// </summary>
    IEnumerator WaitAndPrint() {
        yield return new WaitForSeconds(0.00000001f);
        passed = false;
        yield return new WaitForSeconds(0.5f);
        enteredRing = false;
        hit = false;
        count = 0;
        counter2 = 0;
        gameObject.SetActive(false);
    }
    
}
