/*
 * Turns a polyline of waypoints into particle velocity curves, so that particles emitted here
 * trace the shot's path. It also keeps the emitter on a moving transform for a set time.
 * StartFollowingPath stores the path, rebuilds the x, y and z curves and pushes them into every
 * listed particle system, then starts the coroutine that carries this object along with the
 * target. The curves and lifetime are rebuilt before the coroutine starts, so particles emitted
 * while following already use the new path.
 */
using System.Collections;
using UnityEngine;

public class Ash_PathToVGraph : Welrinor.WelrinorSingletonScene<Ash_PathToVGraph>
{
	[SerializeField] private float travelSpeed = 1f;
	[SerializeField] private float timeTaken = 1f;
	[SerializeField] private float totalDisctance = 9f;
	
	[SerializeField] private AnimationCurve x;
	[SerializeField] private AnimationCurve y;
	[SerializeField] private AnimationCurve z;

	[SerializeField] private Vector3[] wayPoints = new Vector3[0];

	[SerializeField] private GameObject setActive;
    [SerializeField] private float xScale;
    [SerializeField] private float yScale;
    [SerializeField] private float zScale;

    private Keyframe[] kx;
    private Keyframe[] ky;
    private Keyframe[] kz;

    private Coroutine followRoutine;

    public ParticleSystem[] particleSys;

	public Vector3 maxVal = Vector3.one;

	private int Dir(float n)
	{
		return (n < 0) ? -1 : ((n > 0) ? 1 : 0);
	}

	public void StartFollowingPath(Vector3[] path, Transform t, float sec)
    {
		wayPoints = path;

		UpdateParticleSystem();
		if (followRoutine != null)
			StopCoroutine(followRoutine);
		followRoutine = StartCoroutine(FollowTransform(t, sec));
    }

	/// <summary>
	/// Enables the first child while tracking and copies the target's position every frame. It
	/// stops when sec runs out or the target is destroyed, then disables the child again.
	/// </summary>
	private IEnumerator FollowTransform(Transform t, float sec)
    {
		transform.GetChild(0).gameObject.SetActive(true);

		while (t != null && sec > 0)
        {
			transform.position = t.position;

			sec -= Time.deltaTime;
			yield return null;
		}

		transform.GetChild(0).gameObject.SetActive(false);
	}

	public void UpdateParticleSystem()
    {
        // Each curve gets one start key plus two keys per segment, so n waypoints give 2n - 1
        // keys; 3 waypoints give 5. At least one waypoint is needed for the array size not to go
        // negative.
        kx = new Keyframe[(wayPoints.Length * 2) - 1];
        ky = new Keyframe[(wayPoints.Length * 2) - 1];
        kz = new Keyframe[(wayPoints.Length * 2) - 1];
        totalDisctance = 0;

        //Collect total distance;
		for (int i = 1; i < wayPoints.Length; i++)
			totalDisctance += Vector3.Distance(wayPoints[i - 1], wayPoints[i]);

		// Particle lifetime is the time needed to cover the whole path at travelSpeed; 7 units at
		// speed 1 gives 7 seconds.
		timeTaken = totalDisctance / travelSpeed;

		kx[0].value = 0;
        kz[0].value = 0;
        ky[0].value = 0;

        kx[0].time = 0;
        ky[0].time = 0;
        kz[0].time = 0;

        for (int i = 1; i < wayPoints.Length; i++)
        {
            // Segment i uses keys 2i - 1 and 2i. The first sits float.Epsilon after the previous
            // key, making a near-instant step to the new direction. The second holds that value
            // for the segment's share of normalized lifetime, length / total.
            int index = i * 2 - 1;

            // For the path (0,0,0), (3,0,0), (3,4,0), the x curve is 1 up to time 3/7 and then 0,
            // while the y curve is 0 and then 1 until the end. Scaled by speed 1 over lifetime 7,
            // a particle moves 3 units right and then 4 units up.
            Vector3 nextU = wayPoints[i] - wayPoints[i - 1];
            float length = nextU.magnitude;
            nextU.Normalize();
            
            kx[index].value = nextU.x;
            kx[index].time = (kx[index - 1].time) + float.Epsilon;
            kx[index + 1].value = kx[index].value;
            kx[index + 1].time = kx[index].time + (length / totalDisctance);
            maxVal.x = Mathf.Max(maxVal.x, kx[index].value);

            ky[index].value = nextU.y;
            ky[index].time = (ky[index - 1].time) + float.Epsilon;
            ky[index + 1].value = ky[index].value;
            ky[index + 1].time = ky[index].time + (length / totalDisctance);
            maxVal.y = Mathf.Max(maxVal.y, ky[index].value);

			kz[index].value = nextU.z;
            kz[index].time = (kz[index - 1].time) + float.Epsilon;
            kz[index + 1].value = kz[index].value;
            kz[index + 1].time = kz[index].time + (length / totalDisctance);
            maxVal.z = Mathf.Max(maxVal.z, kz[index].value);
        }

        x.keys = kx;
        y.keys = ky;
        z.keys = kz;

        for (int i = 0; i < particleSys.Length; i++)
        {
            particleSys[i].startLifetime = timeTaken;

            // The module and its MinMaxCurve axes are structs, so each axis is copied, edited and
            // written back for the change to reach the particle system.
            var velocity = particleSys[i].velocityOverLifetime;
            var xAxis = velocity.x;
            var yAxis = velocity.y;
            var zAxis = velocity.z;

            xAxis.curve = x;
            xAxis.curveMultiplier = travelSpeed;
            yAxis.curve = y;
            yAxis.curveMultiplier = travelSpeed;
            zAxis.curve = z;
            zAxis.curveMultiplier = travelSpeed;

            velocity.x = xAxis;
            velocity.y = yAxis;
            velocity.z = zAxis;
        }
    }
}
