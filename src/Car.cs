/*
 * Steers a NavMeshAgent car along a graph of WP waypoints, picking a random successor each time it
 * gets close to its current one. Start finds a waypoint if none is assigned, removes the car when
 * its agent can walk no area, and sets an arrival limit and driving values by bot type. Update
 * runs a distance check and the waypoint step together about every 0.32 seconds rather than every
 * frame. A car too far from Traffic.instance.CamTrans asks Traffic.instance to spawn another NPC
 * and then destroys itself.
 */
using System;
using UnityEngine;

public class Car : MonoBehaviour
{
    //untuk menentukan Path lagi
    public Transform current_wp;
    /// <summary>
    /// Read only for civil cars in next_wp: true holds the speed at 4, false at 8.
    /// </summary>
    public bool inBrakeZone;
    private Transform tr;
    public BotType botType;
    public NavMeshAgent agent;
    public int i;
    public float speedRotation;
    public GameObject car;
    public Vector3 target;
    public Vector3 target2;
    /// <summary>
    /// Lowered by triggers: 3 for each collider named "collider", 60 for each one tagged "car".
    /// </summary>
    public int health;
    private float distance;
    public enum BotType { Civil, Criminal, Police };
    Vector3 direction;

    public float meleeRange = 3.0f; // Range within which enemy can do melee attack
    public float rotationSpeed = 10.0f; // Speed of enemy's rotation
    public float speedMove = 0.1f;
    private float lifeDistance = 40f;
    /// <summary>
    /// Arrival distances by type: civil 4, criminal 8, police 6; Start copies one of them into
    /// RemainingDistanceLimit.
    /// </summary>
    private float[] RemainingDistanceLimits = new float[3] { 4, 8, 6 };
    //police things
    public bool cop;
    public AudioSource migalka_sound;
    public GameObject migalka_red;
    public GameObject migalka_blue;
    private int migalka_t;

    private bool oneshot;

    public GameObject prefab;

    public bool spawncop;

    public float tt;

    private float RemainingDistanceLimit;
    private float ChaseTimer;

    // Use this for initialization
    void Start()
    {
        if (current_wp == null)
        {
            current_wp = FindObjectOfType<WP>().transform;
        }

        agent = GetComponent<NavMeshAgent>();
        agent.enabled = false;
        agent.enabled = true;

        agent.updateRotation = true;

        tr = transform;

        // An areaMask of 0 lets the agent walk no navmesh area, so the car is removed instead of
        // being left stuck.
        if (agent.areaMask == 0)
        {
            Destroy(this.gameObject);
        }

        if (botType == BotType.Civil)
        {
            RemainingDistanceLimit = RemainingDistanceLimits[0];
            agent.acceleration = 40;
        }
        else if (botType == BotType.Criminal)
        {
            RemainingDistanceLimit = RemainingDistanceLimits[1];
            agent.acceleration = 80;
            agent.angularSpeed = 200;
            agent.speed = 20;
        }
        else if (botType == BotType.Police)
        {
            RemainingDistanceLimit = RemainingDistanceLimits[2];
            agent.acceleration = 100;
            agent.angularSpeed = 180;
            agent.speed = 14;
        }
    }

    //trigger radius
    void OnTriggerEnter(Collider other)
    {
        if (other.name == "collider")
        {
            health -= 3;
        }
        if (other.tag == "car")
        {
            health -= 60;
            // Subtracts the other car's Rigidbody velocity from the agent's: for example, (0,0,10)
            // minus (0,0,4) leaves (0,0,6).
            agent.velocity -= other.transform.GetComponent<Rigidbody>().velocity;
        }
    }

    //cari waypoint terdekat
    void CloserWP()
    {
        GameObject[] allwps = GameObject.FindGameObjectsWithTag("WP");
        // Starts at 9990, so waypoints farther away than that are never chosen; with none in
        // range, current_wp keeps its old value.
        float distance = 9990f;
        for (int i = 0; i < allwps.Length; i++)
        {
            if (Vector3.Distance(allwps[i].transform.position, gameObject.transform.position) < distance)
            {
                distance = Vector3.Distance(allwps[i].transform.position, gameObject.transform.position);
                current_wp = allwps[i].transform;
            }
        }
        agent.SetDestination(current_wp.position);
    }

    // Check if the enemy is within melee range of the target
    private bool IsInMeleeRangeOf(Transform target)
    {
        float distance = Vector3.Distance(transform.position, target.position);
        return distance < meleeRange;
    }

    // Move towards the target
    private void MoveTowards(Transform target)
    {
        agent.SetDestination(target.position);
    }

    // Rotate the enemy towards the target
    private void RotateTowards(Transform target)
    {
        Vector3 direction = (target.position - transform.position).normalized;
        Quaternion lookRotation = Quaternion.LookRotation(direction);
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * rotationSpeed);
    }


    void FixedUpdate()
    {
        migalka_t++;
    }

    // fungsi untuk manggil next wp
    void next_wp()
    {
        // Police cars never advance waypoints here, and their first call replaces the speed of 14
        // set in Start with 9.
        if (botType == BotType.Police)
        {
            agent.speed = 9;
            return;
        }
        // A civil car, with limit 4, moves on once it is under 4 units from its waypoint; a
        // waypoint with no successors is a dead end where it stays.
        if (agent.isActiveAndEnabled && agent.remainingDistance < RemainingDistanceLimit && current_wp.GetComponent<WP>().next_wps.Count > 0)
        {
            //memproses random wp yang akan di tuju mobile
            int next_wp_count = UnityEngine.Random.Range(0, current_wp.GetComponent<WP>().next_wps.Count);
            Transform next_wp = current_wp.GetComponent<WP>().next_wps[next_wp_count].transform;
            current_wp = next_wp;  //wp yang akan di datangin adalah wp terpilih yg random
            agent.SetDestination(current_wp.position); // tujuan si mobile
        }

        // Only civil cars reach this, since police returned above; criminals keep the speed of 20
        // from Start.
        if (botType != BotType.Criminal)
        {
            if (inBrakeZone)
            {
                agent.speed = 4;
            }
            else
            {
                agent.speed = 8;
            }
        }
    }

    private Transform Player
    {
        get { return Traffic.instance.CamTrans; }
    }

    private void CheckIfTooFar()
    {
        Vector2 vector;
        // Only x and z are used, so height differences do not count toward the distance.
        vector.x = transform.position.x - Player.position.x;
        vector.y = transform.position.z - Player.position.z;

        // A squared distance of 50000 is roughly 223.6 units on the ground plane.
        if (vector.sqrMagnitude > 50000)
        {
            Traffic.instance.SpawnRandomNPC();
            Destroy(this.gameObject);
            return;
        }
    }

    private void Update()
    {
        ChaseTimer += Time.deltaTime;


        distance = direction.magnitude;

        // Both checks share one timer and run about three times a second; resetting to 0 drops any
        // time past 0.32.
        if (ChaseTimer > 0.32f)
        {
            CheckIfTooFar();
            next_wp();
            ChaseTimer = 0;
        }
    }
}
