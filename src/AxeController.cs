/*
 * Drives one thrown axe from launch to impact. While the hit flag is false it flies forward, spins
 * and shrinks. AxeBlade forwards its collisions and triggers into the two Proxy methods, and the
 * first contact they accept sets hit. From then on Update here and in AxeBlade stop driving it,
 * and later contacts are ignored. Walls and traps make it fall and vanish, and wood pins it.
 * Targets and dangers score or lose and shatter the struck group, and boss hits cost health until
 * the boss breaks apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AxeController : MonoBehaviour 
{
    public Texture postHitTex, postHitDangerTex;
    [HideInInspector] public Rigidbody rb;
    /// <summary>
    /// Set by the first accepted contact and never cleared here. Update, AxeBlade.Update and each
    /// Proxy branch check it.
    /// </summary>
    [HideInInspector] public bool hit;

    private GameController gc;
    private UIGamePlay bc;

    private AudioSource aS;

    public AudioClip[] wallHitSound;
    public AudioClip[] woodHitSound;
    public AudioClip[] targetHitSound;
    public AudioClip[] dangerHitSound;

    public AudioClip swing;
    public AudioClip fireSwing;

    public GameObject woodParticles, wallParticles, targetParticles, bossParticle;

    public float moveSpeed = 5f;
    public float rotSpeed = 5f;
    public float scaleSpeed = 7f;
    public float targetOffset = 1;
    public float bossOffset = 3;
    public Vector2 shatterUpForce = new Vector2(400f, 500f), shatterFrontForce = new Vector2(200f, 300f), explosionForce = new Vector2(200f, 250f), torque = new Vector2(30f, 70f);
    public float explosionRadius = 50f;

    /// <summary>
    /// World point of the click that spawned this axe, written by GameController right after
    /// Instantiate. On impact the axe keeps its x and y and takes only z from the struck object.
    /// </summary>
    public Vector3 clickPosition;

    void Start ()
    {
        rb = GetComponent<Rigidbody>();

        // Starts at scale 8, and Update eases it toward 0.9 until a hit.
        transform.localScale = new Vector3(8f, 8f, 8f);

        gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        bc = GameObject.FindGameObjectWithTag("ButtonCanvas").GetComponent<UIGamePlay>();

        aS = GetComponent<AudioSource>();

        // FindGameObjectWithTag returns null when nothing has the tag. A BossParent object
        // activates the object three first-children down and plays fireSwing instead of swing.
        GameObject bossParent = GameObject.FindGameObjectWithTag("BossParent");

        if(bossParent != null)
        {
            transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);

            aS.clip = fireSwing;
            aS.Play();
        }
        else
        {
            aS.clip = swing;
            aS.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(!hit)
        {
            // Turns rotSpeed degrees about local x per frame, so the spin rate follows the frame
            // rate: 5 at 60 fps is 300 degrees per second.
            transform.Rotate(new Vector3(rotSpeed, 0f, 0f));
            // Velocity is overwritten every frame, so gravity and knocks have no effect until hit
            // is set.
            rb.velocity = Vector3.forward * moveSpeed;

            // The lerp factor is deltaTime times scaleSpeed. With 7 and 1/60 s it is about 0.117,
            // so scale 8 becomes about 7.17 after the first frame.
            Vector3 scaleChange = Vector3.Lerp(transform.localScale, new Vector3(0.9f, 0.9f, 0.9f), Time.deltaTime * scaleSpeed);
            transform.localScale = scaleChange;
        }

    }

   /// <summary>
   /// AxeBlade calls this on a Wall or Trap collision after it has parented this transform under
   /// the blade and placed it, and it zeroes the velocity once this returns. spawn is the blade's
   /// transform.
   /// </summary>
   public void ProxyOnCollisionEnter(GameObject other, Transform spawn)
    {
        if (other.tag == "Wall" || other.tag == "Trap")
        {
            if (hit == false)
            {
                hit = true;
                // Gravity on and all constraints cleared let the axe drop and tumble, now that
                // Update no longer drives it.
                rb.useGravity = true;
                rb.constraints = RigidbodyConstraints.None;

                // Particles take x and y from the blade but a fixed z of 3.
                Instantiate(wallParticles, new Vector3(spawn.position.x, spawn.position.y, 3f), Quaternion.identity);

                aS.Stop();
                // Random.Range with ints excludes the upper bound, so the index stays inside the
                // array. Each clip array used in this class must hold at least one clip.
                aS.clip = wallHitSound[Random.Range(0, wallHitSound.Length)];
                aS.Play();

                // The axe removes itself 3 seconds after a wall or trap hit.
                Destroy(gameObject, 3f);
            }
        }

    }

    public void ProxyOnTriggerEnter(GameObject other)
    {
        if (other.tag == "Wood")
        {
            if (hit == false)
            {
                hit = true;
                // Scale snaps to 1, ending the shrink that Update was doing.
                transform.localScale = new Vector3(1f, 1f, 1f);
                transform.rotation = Quaternion.Euler(25f, 0f, 0f);
                // Pinned at the click's x and y, targetOffset in front of the struck object: wood
                // at z 10 with offset 1 puts the axe at z 9.
                transform.position = new Vector3(clickPosition.x, clickPosition.y, other.transform.position.z - targetOffset);
                rb.isKinematic = true;
                // Moves the whole spawned axe root under the wood's parent, so the axe travels
                // with the wood.
                transform.parent.parent = other.transform.parent;
                // The collider on the root's second child becomes a trigger at once. ColliderOff
                // then disables the collider found by GetComponentInChildren 0.05 seconds later.
                transform.parent.GetChild(1).GetComponent<BoxCollider>().isTrigger = true;
                StartCoroutine(ColliderOff(transform.parent.GetChild(1).GetComponentInChildren<BoxCollider>()));

                Debug.Log("Wood");
                Instantiate(woodParticles, transform.GetChild(0).GetChild(0).position, Quaternion.identity);

                aS.Stop();
                aS.clip = woodHitSound[Random.Range(0, woodHitSound.Length)];
                aS.Play();
            }

        }
        else if((other.tag == "Target" || other.tag == "Danger") && hit == false)
        {
            // Target and Danger share this path. The tag decides only between losing the round and
            // scoring 10, and which clip plays.
            hit = true;
            transform.localScale = new Vector3(1f, 1f, 1f);

            if (other.tag == "Danger")
            {
                // GameController stops spawning axes while lose is true.
                bc.lose = true;
                Debug.Log("DangertHit");

                // The clip plays on a temporary object, destroyed after the clip's length, apart
                // from this axe's own AudioSource.
                GameObject go = new GameObject("HitSound");
                go.AddComponent<AudioSource>();

                AudioSource aSource = go.GetComponent<AudioSource>();
                aSource.clip = dangerHitSound[Random.Range(0, dangerHitSound.Length)];
                aSource.Play();

                Destroy(go, aSource.clip.length);
            }
            else
            {
                bc.AddScore(10);
                Debug.Log("TargetHit");

                GameObject go = new GameObject("HitSound");
                go.AddComponent<AudioSource>();

                AudioSource aSource = go.GetComponent<AudioSource>();
                aSource.clip = targetHitSound[Random.Range(0, targetHitSound.Length)];
                aSource.Play();

                Destroy(go, aSource.clip.length);
            }

            transform.rotation = Quaternion.Euler(25f, 0f, 0f);
            transform.position = new Vector3(clickPosition.x, clickPosition.y, other.transform.position.z - targetOffset);
            rb.isKinematic = true;

            // Shatters the whole struck group. GetComponentsInChildren also returns the parent's
            // own Rigidbody, and Player-tagged bodies are skipped.
            Rigidbody[] hitParts = other.transform.parent.GetComponentsInChildren<Rigidbody>();

            for (int i = 0; i < hitParts.Length; i++)
            {
                if (hitParts[i].gameObject.tag != "Player")
                {
                    if (hitParts[i].gameObject.tag == "Danger")
                    {
                        hitParts[i].GetComponent<MeshRenderer>().material.SetTexture("_MainTex", postHitDangerTex);
                    }
                    else
                    {
                        hitParts[i].GetComponent<MeshRenderer>().material.SetTexture("_MainTex", postHitTex);
                    }

                    hitParts[i].useGravity = true;
                    hitParts[i].constraints = RigidbodyConstraints.None;
                    // Parts are retagged Untagged, so debris can no longer count as Target or
                    // Danger hits. Their grandparent is retagged too, when there is one.
                    hitParts[i].tag = "Untagged";
                    if (hitParts[i].transform.parent.parent != null)
                    {
                        hitParts[i].transform.parent.parent.tag = "Untagged";
                    }
                    // Each value is drawn per part from the inclusive float bounds. With the
                    // defaults a part gets 400 to 500 up, 200 to 300 toward negative z, an
                    // explosion of 200 to 250 from its parent's position within radius 50, and 30
                    // to 70 torque about y.
                    float forceUp = Random.Range(shatterUpForce.x, shatterUpForce.y);
                    float forceFront = Random.Range(shatterFrontForce.x, shatterFrontForce.y);
                    float explForce = Random.Range(explosionForce.x, explosionForce.y);
                    float torqueForce = Random.Range(torque.x, torque.y);
                    hitParts[i].AddForce(new Vector3(0, forceUp, -forceFront));
                    hitParts[i].AddExplosionForce(explForce, hitParts[i].transform.parent.position, explosionRadius);
                    hitParts[i].AddTorque(Vector3.up * torqueForce);
                    // Debris is removed 5 seconds later.
                    Destroy(hitParts[i].gameObject, 5f);
                }
            }

            // GetComponentsInParent includes the struck object itself. Each MovementScript without
            // dontDestroy is removed along with the iTween on its object, so the group stops
            // moving with the axe stuck in it.
            MovementScript[] movingPart = other.GetComponentsInParent<MovementScript>();
            if (movingPart.Length > 0)
            {
                for (int j = 0; j < movingPart.Length; j++)
                {
                    if (movingPart[j].dontDestroy == false)
                    {
                        Destroy(movingPart[j].GetComponent<iTween>());
                        Destroy(movingPart[j]);
                    }
                }
            }

            // The axe root joins the struck object's grandparent when there is one, otherwise its
            // parent.
            if (other.transform.parent.parent != null)
            {
                transform.parent.parent = other.transform.parent.parent;
            }
            else
            {
                transform.parent.parent = other.transform.parent;
            }

            // Disables the second child's collider at once, unlike the delayed switch-off in the
            // wood branch.
            transform.parent.GetChild(1).GetComponent<BoxCollider>().enabled = false;
            Instantiate(targetParticles, transform.GetChild(0).GetChild(0).position, Quaternion.identity);
            // Magnitude 3, roughness 7, no fade-in, and a 0.8 second fade-out.
            EZCameraShake.CameraShaker.Instance.ShakeOnce(3f, 7f, 0f, 0.8f);

        }
        else if (other.tag == "Boss" && hit == false)
        {
            Debug.Log("BossHit");

            // Each boss hit subtracts the BossScript's damage from its health: 30 health and 10
            // damage leave 20. The slider mirrors the new value and is hidden when it reads
            // exactly 0.
            other.GetComponentInParent<BossScript>().health -= other.GetComponentInParent<BossScript>().damage;
            bc.bossSlider.value = other.GetComponentInParent<BossScript>().health;

            if(bc.bossSlider.value == 0f)
            {
                bc.bossSlider.gameObject.SetActive(false);
            }

            // hit is set after the health change. The hit == false check above already keeps a
            // second contact out.
            hit = true;
            transform.localScale = new Vector3(1f, 1f, 1f);
            transform.rotation = Quaternion.Euler(25f, 0f, 0f);
            // Boss impacts use bossOffset: a boss at z 20 with offset 3 puts the axe at z 17.
            transform.position = new Vector3(clickPosition.x, clickPosition.y, other.transform.position.z - bossOffset);
            rb.isKinematic = true;

            transform.parent.GetChild(1).GetComponent<BoxCollider>().enabled = false;
            // Unlike the target branch, the axe root always goes under the boss's grandparent.
            transform.parent.parent = other.transform.parent.parent;
            Instantiate(targetParticles, transform.GetChild(0).GetChild(0).position, Quaternion.identity);

            GameObject go = new GameObject("HitSound");
            go.AddComponent<AudioSource>();

            AudioSource aSource = go.GetComponent<AudioSource>();
            aSource.clip = targetHitSound[Random.Range(0, targetHitSound.Length)];
            aSource.Play();

            Destroy(go, aSource.clip.length);

            // At zero or below, the boss breaks up the way a target shatters but keeps its
            // textures. Then every Player-tagged object in the scene is destroyed and the boss's
            // movement scripts are removed.
            if (other.GetComponentInParent<BossScript>().health <= 0f)
            {

                Instantiate(bossParticle, other.transform.parent.position, Quaternion.identity);

                Rigidbody[] hitParts = other.transform.parent.GetComponentsInChildren<Rigidbody>();

                for (int i = 0; i < hitParts.Length; i++)
                {
                    if (hitParts[i].gameObject.tag != "Player")
                    {
                        hitParts[i].useGravity = true;
                        hitParts[i].constraints = RigidbodyConstraints.None;
                        hitParts[i].tag = "Untagged";
                        if (hitParts[i].transform.parent.parent != null)
                        {
                            hitParts[i].transform.parent.parent.tag = "Untagged";
                        }

                        float forceUp = Random.Range(shatterUpForce.x, shatterUpForce.y);
                        float forceFront = Random.Range(shatterFrontForce.x, shatterFrontForce.y);
                        float explForce = Random.Range(explosionForce.x, explosionForce.y);
                        float torqueForce = Random.Range(torque.x, torque.y);
                        hitParts[i].AddForce(new Vector3(0, forceUp, -forceFront));
                        hitParts[i].AddExplosionForce(explForce, hitParts[i].transform.parent.position, explosionRadius);
                        hitParts[i].AddTorque(Vector3.up * torqueForce);

                        Destroy(hitParts[i].gameObject, 5f);
                    }
                }

                GameObject go1 = new GameObject("HitSound");
                go1.AddComponent<AudioSource>();

                AudioSource aSource1 = go1.GetComponent<AudioSource>();
                aSource1.clip = dangerHitSound[Random.Range(0, dangerHitSound.Length)];
                aSource1.Play();

                Destroy(go1, aSource1.clip.length);

                GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

                for (int i = 0; i < players.Length; i++)
                {
                    Destroy(players[i]);
                }


                MovementScript[] movingPart = other.GetComponentsInParent<MovementScript>();
                if (movingPart.Length > 0)
                {
                    for (int j = 0; j < movingPart.Length; j++)
                    {
                        if (movingPart[j].dontDestroy == false)
                        {
                            Destroy(movingPart[j].GetComponent<iTween>());
                            Destroy(movingPart[j]);
                        }
                    }
                }
            }
        }

        // Runs after whichever branch, including when no tag matched or hit was already set, so
        // any trigger entry removes this axe's Rigidbody.
        Destroy(transform.GetComponent<Rigidbody>());

    }

    /// <summary>
    /// Keeps the collider enabled for 0.05 seconds, about three frames at 60 fps, before switching
    /// it off.
    /// </summary>
    IEnumerator ColliderOff(BoxCollider collider)
    {
        yield return new WaitForSeconds(0.05f);
        collider.enabled = false;
    }



}
