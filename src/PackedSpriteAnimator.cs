/*
 * Plays a PackedSprite once or in a loop. Over the same span of time seconds, it can also move,
 * resize and recolor the sprite along three-point paths from A to B to C, shaped by animation
 * curves. Awake hides the renderer and applies the start pose, and Start plays at once or after
 * delayTime. Update then feeds normalized progress t into Modules until t passes 1, and at that
 * point either restarts the cycle or stops and hides the sprite.
 */
using System.Collections;
using UnityEngine;

public class PackedSpriteAnimator : MonoBehaviour {
	public float time = 1;
	public Vector3 posA = new Vector3(0, 0, 0);
	public Vector3 posB = new Vector3(0, 0, 0);
	public Vector3 posC = new Vector3(0, 0, 0);
	public AnimationCurve moveCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
	public Vector2 sizeA = new Vector2(0, 0);
	public Vector2 sizeB = new Vector2(0, 0);
	public Vector2 sizeC = new Vector2(0, 0);
	public AnimationCurve sizeCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
	public Color colorA = new Color(1, 1, 1, 0);
	public Color colorB = Color.white;
	public Color colorC = new Color(1, 1, 1, 0);
	public AnimationCurve colorCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

	public float delayTime = 0;
	public bool moveModule = false;
	public bool sizeModule = false;
	public bool colorModule = false;

	public bool renderQueueOn = false;
	public int renderQueue = 3100;

	public bool spriteFramesSyncOn = true;

	private PackedSprite sprite;
	private float instantiateTime;
	private bool isPlaying;

	void Awake () {
		sprite = GetComponent<PackedSprite>();
		if(!sprite) {
			enabled = false;
			return;
		}
		renderer.enabled = false;
		Modules(0);
	}

	void Start () {
		if(delayTime <= 0) {
			Play();
		}else{
			StartCoroutine("DelayPlay");
		}
	}

	IEnumerator DelayPlay () {
		// WaitForSeconds runs on scaled time, and the loop after it also holds playback while the
		// game is paused with timeScale at zero.
		yield return new WaitForSeconds(delayTime);

		while(Time.timeScale == 0) yield return new WaitForEndOfFrame();

		Play();
	}

	void Play () {
		enabled = true;
		sprite.StopAnim();
		sprite.PlayAnim(0);
		instantiateTime = UnityEngine.Time.time;
		if(renderQueueOn) renderer.material.renderQueue = renderQueue;
		renderer.enabled = true;
		isPlaying = true;
	}
	void Stop () {
		isPlaying = false;
		renderer.enabled = false;
		enabled = false;
	}

	void Update () {
		if(!isPlaying) return;

		// Progress is elapsed seconds divided by time, so time 2 with 1 second elapsed gives t of
		// 0.5.
		float t = (UnityEngine.Time.time-instantiateTime)/time;
		if(t < 0) return;
		Modules(t);

		if(t > 1) {
			bool loop = false;
			// Looping needs frame sync on and the first sprite state set to loop without end
			// (loopCycles of -1). Otherwise the run ends after one pass.
			if(spriteFramesSyncOn && sprite.States[0].loopCycles == -1) {
				instantiateTime = UnityEngine.Time.time;
				loop = true;
			}
			if(!loop) {
				Stop();
				enabled = false;
			}
		}
	}
	void Modules (float t) {
		if(!sprite) return;

		// The frame index is elapsed seconds times framerate, so 0.5 s at 12 fps shows frame 6.
		if(spriteFramesSyncOn) sprite.PlayAnim(0, (int)(t*time*sprite.States[0].framerate));
		if(moveModule) transform.localPosition = LerpPos(moveCurve.Evaluate(t));
		if(sizeModule) {
			// Size is sampled from sizeCurve.
			Vector2 size = LerpSize(sizeCurve.Evaluate(t));
			sprite.width = size.x;
			sprite.height = size.y;
		}
		if(colorModule) sprite.SetColor(LerpColor(colorCurve.Evaluate(t)));
	}
	Vector3 LerpPos (float f) {
		float v = Mathf.Clamp(f, 0, 1);
		Vector3 retV = Vector3.zero;
		// The first half of v goes from A to B and the second half from B to C, so v of 0.75 lands
		// halfway between B and C.
		if(v < 0.5f) {
			retV = Vector3.Lerp(posA, posB, v*2);
		}else{
			retV = Vector3.Lerp(posB, posC, (v-0.5f)*2);
		}
		if(float.IsNaN( retV.x )) retV.x = 0; //Work Around bug in Unity
		if(float.IsNaN( retV.y )) retV.y = 0;
		if(float.IsNaN( retV.z )) retV.z = 0;
		return retV;
	}
	Vector2 LerpSize (float f) {
		float v = Mathf.Clamp(f, 0, 1);
		Vector2 retV = Vector2.zero;
		if(v < 0.5f) {
			retV = Vector2.Lerp(sizeA, sizeB, v*2);
		}else{
			retV = Vector2.Lerp(sizeB, sizeC, (v-0.5f)*2);
		}
		if(float.IsNaN( retV.x )) retV.x = 0; //Work Around bug in Unity
		if(float.IsNaN( retV.y )) retV.y = 0;
		return retV;
	}
	Color LerpColor (float f) {
		if(f < 0.5f) {
			return Color.Lerp(colorA, colorB, f*2);
		}else{
			return Color.Lerp(colorB, colorC, (f-0.5f)*2);
		}
	}
}
