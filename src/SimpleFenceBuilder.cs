using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

[RequireComponent(typeof(SimpleFenceBuilderAssets))]
[ExecuteInEditMode]
public class SimpleFenceBuilder : MonoBehaviour {

	public SimpleFenceBuilderAssets sfb;

	public float probBrokenFence;			// probability of using a broken fence piece
	public int gatesEvery;					// how often a gap should be placed
	public int noOfFences;					// how many pieces to place
public enum _rotationType { Random, Fixed };
	public _rotationType rotationType;		// set to always turn by a fixed amount, or a random amount
	public int maxRandomRotation;			// maximum random rotation to apply if rotationType = random
	public int fixedRotation;				// fixed rotation to apply
	public int rotationPlusMinus;			// random extra rotation to apply
	public float sinkIntoTerrain;			// sink fence pieces into terrain by this amount
	public int seed;						// random seed
public int designMode;					// Random, or repeated pattern

	public bool useRandomRotation;			// apply random rotation in Start()
	public bool createNewSeed;				// Create a new seed on Start()
	public bool chainLinkFences = true;		// set to true if the fence pieces should be linked to the previous fence
	public bool haveMinimumFenceLength;		// should the fence be a certain length
	public float fenceMustBeAtLeastThisLong; //the fence should be at least this long
	public bool keepInGeneralDirection = true;
	public bool fenceFollowsSlope;			// should the fence follow the lie of the land
	public float padding;					// leave extra space between fence pieces
	public bool resetPivots;				// fence pivot points can be moved to allow for easier placement and better joins between fence pieces
	public bool resetPivotsCertain;			// in case pivot points are reset accidentally
	public bool repeatTurnPattern;			// apply turn patterns repeatedly
	bool anchorObjRemoved;					// remove the anchor object used to show various fence design characteristics

	public Terrain terrain;					// holds reference to current terrain
	float height;							// current height
	float oldHeight;						// old height

	float fenceLength;						// current fence length

	public bool showFenceDesignMode;			// should Seed, Design Mode etc be shown in FenceGenerator editor window
	public bool showFenceCharacteristics;	// should Position, Rotation etc be shown in FenceGenerator editor window
	public bool showFenceDetails;			// are details from the associated SimpleFenceBuilderAssets file shown in the editor window
	public bool showFenceMiscellany;		// are extra objects shown in the editor window
	public bool stopAfterLengthReached = true;		// stop when fence length is reached
	public bool turnsAtSetTimes;					// turn the fence at set times to follow a certain path
	[System.Serializable]
public class _FenceTurns {						// how far the fence should go before changing angle
		public int afterLength;						// change angle after this length
		public float turnAngle;						// angle to change by
	}
	public bool fenceCreated = false;				// we cannot create the fence until SimpleFenceBuilderAssets file is assigned
	public int fenceTurnsSize;					// how many pattern settings
	public int lastAddedRotation;
	public _FenceTurns[] FenceTurns = new _FenceTurns[10];	// array holding the FenceTurns settings

	Vector3 lastPosition = new Vector3(-999,-999,-999);
	Vector3 lastRotation = new Vector3(0,0,0);
	GameObject tempObject;
	MeshFilter meshFilter;
	Mesh mesh;
	Collider col;
	bool positionChanged;

	int fenceToUse;							// index of the fence piece currently in use
	float gate;								// counter used to place gaps
	float _gate;							// gap counter modulus
	GameObject _prevFenceObject;			// last placed fence piece or post
	bool reachedMinimumLength;
	float fenceRotation;					// rotation of the next fence piece
	Vector3 fencePosition;					// position of the next fence piece
	float cumulativeRotation;
	int fenceTurnIndex;						// the current turn setting
	float fenceTurnLength;					// the length before we change angle
	float lastAngle;						// last slope angle applied
	bool applyTurn;
	int fence;								// number of fence pieces placed
	int numMiscLeft;
	int numGoodLeft;
	int numBrokenLeft;
	GameObject newFence;

	void Start() {
		sfb = GetComponent<SimpleFenceBuilderAssets>();
		terrain = Terrain.activeTerrain;
		if (!fenceCreated) {
			if (createNewSeed)
				this.NewSeed();
			this.Create();							// if no fence objects set yet, then create them
			if (useRandomRotation)					// if using random rotation and we are playing, then add the rotation
				transform.localEulerAngles = new Vector3(0, Random.Range(0, 360), 0);
		}
	}
    /// <summary>
    /// Picks the terrain under the anchor, not under the sampled point, so every point of one fence
    /// is sampled from the same terrain. The bounds test is strict, so an anchor exactly on a
    /// terrain edge matches none and falls back to the anchor height.
    /// </summary>
    float SampleTerrain(Vector3 position) {
        // if scene has more than one Terrain then make sure we are using the correct one
        if (Terrain.activeTerrains.Length > 1) {
            terrain = null;
            foreach (Terrain t in Terrain.activeTerrains) {
                Vector3 terrainStart = t.gameObject.transform.position;
                Vector3 terrainEnd = t.gameObject.transform.position + t.terrainData.size;
                if (gameObject.transform.position.x > terrainStart.x && gameObject.transform.position.x < terrainEnd.x &&
                    gameObject.transform.position.z > terrainStart.z && gameObject.transform.position.z < terrainEnd.z) {
                    terrain = t;
                    break;
                }
            }
        } else { // well use the default active terrain
            terrain = Terrain.activeTerrain;
        }
        // does terrain exist, then get the height at this position, otherwise use transform.position.y
        if (terrain != null) {
            // SampleHeight is relative to the terrain's own origin, so the terrain's world Y is
            // added to get a world height.
            return terrain.SampleHeight(position) + terrain.transform.position.y;
        } else {
            return transform.position.y;
        }
    }
    void Update() {
		bool firstTime = false;
		positionChanged = false;
		// The -999 sentinel marks that no position has been stored yet. The first Update only
		// records position and rotation, and does not rebuild.
		if (lastPosition == new Vector3(-999,-999,-999)) //first time Update is run
			firstTime = true;
		// Clears X and Z tilt every frame so the fence only turns about Y. This has to run before
		// the rotation compare, or the compare would see a value that is about to change.
		transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
		if (lastRotation != transform.localEulerAngles) {
			lastRotation = transform.localEulerAngles;
			positionChanged = true;
		}
		if (lastPosition != transform.position) {
			lastPosition = transform.position;
			positionChanged = true;
		}
		// Any move or turn of the anchor rebuilds the whole fence, in edit mode too, because of
		// ExecuteInEditMode.
		if (positionChanged && !firstTime)		// position or rotation has changed
			this.Create();
	}

	void OnDrawGizmos() {		// draw the anchor object Y rotation for characteristic designs
		// rotation
		Gizmos.color = Color.yellow;
		Vector3 point1 = new Vector3(transform.position.x, transform.position.y+1.1f, transform.position.z);														// shoulder
		Gizmos.DrawRay(point1, Quaternion.AngleAxis(transform.localEulerAngles.y, Vector3.up)*Vector3.forward*0.5f);	// main arrow
		point1 += transform.TransformVector(Vector3.forward) * 0.1f;
		for (int i = 1; i < 5; i++) {				// arrow head
			point1 += transform.TransformVector(Vector3.forward) * 0.1f;
			Gizmos.DrawRay(point1, Quaternion.AngleAxis(transform.localEulerAngles.y-150, Vector3.up)*Vector3.forward*0.05f);
			Gizmos.DrawRay(point1, Quaternion.AngleAxis(transform.localEulerAngles.y+150, Vector3.up)*Vector3.forward*0.05f);
		}
	}

	public void NewSeed() {				// create a new seed for a random number set
		// The upper bound is int.MaxValue, and the int overload of Random.Range excludes it.
		seed = Random.Range(0, 2147483647);
		Random.seed = seed;
	}
	public void Reset() {				// delete all fences, so we can create new ones
// Children are copied to a list first, because destroying them while enumerating the transform
// would change the collection being walked.
List<Transform> children = new List<Transform>();
if (transform != null) {
	foreach (Transform child in transform) {
		children.Add(child);
	}
	foreach (Transform child in children) {
		// DestroyImmediate is needed outside play mode, since deferred Destroy is not processed in
		// the editor.
		if (Application.isPlaying) {
			Destroy(child.gameObject);
		} else {
			DestroyImmediate(child.gameObject);
		}
	}
}
}
	public void GroundAnchor() {		// keep the anchor object the ground contour
Vector3 groundposition = new Vector3(transform.position.x, 0f, transform.position.z);
height = SampleTerrain(groundposition);	// retrieve a height at this position
// Moves the anchor by the difference only, so X and Z stay as they are. For example, an anchor at
// y=5 over ground at y=3 is moved by -2.
float heightCorrection = height - transform.position.y;
transform.Translate(new Vector3(0, heightCorrection, 0), Space.World);					// apply the correct height to the anchor object
}
	void UpdatePivots() {
		if (sfb.goodFences.Length > 0) {
			for (int i = 0; i < sfb.goodFences.Length; i++) {
				if (sfb.goodFences[i].pivotOffset != Vector3.zero && !sfb.goodFences[i].pivotOverride) {
					UpdateFence(sfb.goodFences[i]);
				}
			}
		}
		if (sfb.brokenFences.Length > 0) {
			for (int i = 0; i < sfb.brokenFences.Length; i++) {
				if (sfb.brokenFences[i].pivotOffset != Vector3.zero && !sfb.brokenFences[i].pivotOverride) {
					UpdateFence(sfb.brokenFences[i]);
				}
			}
		}
		if (sfb.miscellany.Length > 0) {
			for (int i = 0; i < sfb.miscellany.Length; i++) {
				if (sfb.miscellany[i].pivotOffset != Vector3.zero && !sfb.miscellany[i].pivotOverride) {
					UpdateFence(sfb.miscellany[i]);
				}
			}
		}
		if (sfb.repeatingPattern.Length > 0) {
			for (int i = 0; i < sfb.repeatingPattern.Length; i++) {
				if (sfb.repeatingPattern[i].pivotOffset != Vector3.zero && !sfb.repeatingPattern[i].pivotOverride) {
					UpdateFence(sfb.repeatingPattern[i]);
				}
			}
		}
	}

	//overload function to accept particular fence arrays
	void UpdateFence(SimpleFenceBuilderAssets.Fences fence) {
		// This edits the shared mesh asset, so every object using that mesh gets the offset, not
		// only this fence.
		meshFilter = fence.fenceObject.GetComponent<MeshFilter>();
		mesh = (meshFilter) ? meshFilter.sharedMesh : null;  
		if (mesh) {
			col = fence.fenceObject.GetComponent<Collider>();
			Vector3[] verts = mesh.vertices;
			for (int i=0;i<verts.Length;i++) {
				verts[i] += fence.pivotOffset;
			}
			mesh.vertices = verts;
			mesh.RecalculateBounds();
			if (col) {
				if (col is BoxCollider)
					(col as BoxCollider).center += fence.pivotOffset;
				if (col is CapsuleCollider)
					(col as CapsuleCollider).center += fence.pivotOffset;
				if (col is SphereCollider)
					(col as SphereCollider).center += fence.pivotOffset;
			}
			// The offset is zeroed after it is applied so a later call cannot add it a second
			// time. An offset of zero is skipped by UpdatePivots.
			fence.pivotOffset = Vector3.zero;
		}
	}
	void UpdateFence(SimpleFenceBuilderAssets.FencesRepeated fence) {
		meshFilter = fence.fenceObject.GetComponent<MeshFilter>();
		mesh = (meshFilter) ? meshFilter.sharedMesh : null;  
		if (mesh) {
			col = fence.fenceObject.GetComponent<Collider>();
			Vector3[] verts = mesh.vertices;
			for (int i=0;i<verts.Length;i++) {
				verts[i] += fence.pivotOffset;
			}
			mesh.vertices = verts;
			mesh.RecalculateBounds();
			if (col) {
				if (col is BoxCollider)
					(col as BoxCollider).center += fence.pivotOffset;
				if (col is CapsuleCollider)
					(col as CapsuleCollider).center += fence.pivotOffset;
				if (col is SphereCollider)
					(col as SphereCollider).center += fence.pivotOffset;
			}
			fence.pivotOffset = Vector3.zero;
		}
	}

	public void Create() {		// create the fences
		// if we have set the fence pieces pivot points, then lets apply them now, only do once
		if (resetPivots && resetPivotsCertain) {
			UpdatePivots();
		}
// 0 builds random pieces and 1 builds the repeating pattern. Any other value builds nothing and
// leaves the existing pieces in place.
switch (designMode) {
	case 0:
		CreateRandom();
		return;
	case 1:
		CreateRepeatedPattern();
		return;
}
}
	public void CreateRandom() {
		// we cannot create a fence without any fence pieces
		if (sfb.goodFences.Length == 0 && sfb.brokenFences.Length == 0)
				return;
		// delete all fence pieces first
		this.Reset();
		// keep anchor object to the ground contour
		this.GroundAnchor();
		//set random seed
		Random.seed = seed;
		lastAngle = 0;
		gate = 0;
		// set rotation
		fenceRotation = transform.localEulerAngles.y;
		// get starting position
		fencePosition = transform.position;
		fencePosition = new Vector3(fencePosition.x, fencePosition.y + sinkIntoTerrain, fencePosition.z);
		// get starting height
		height = SampleTerrain(fencePosition);
		fence = 0;
		fenceLength = 0;
		cumulativeRotation = 0;
		// FenceTurns[0] must exist even when turns are off, because it is read here
		// unconditionally.
		fenceTurnLength = FenceTurns[0].afterLength;
		fenceTurnIndex = 0;			// the current turn setting
		applyTurn = false;
		// reset numberLeft to no available
		ResetNumbersLeft(sfb.miscellany);
		ResetNumbersLeft(sfb.goodFences);
		ResetNumbersLeft(sfb.brokenFences);
		do {
				fenceToUse = 0;
				// how about gaps as well?
				oldHeight = height;
				gate++;
				_gate = 1;
				if (gatesEvery != 0)
						_gate = gate % gatesEvery;	// fence elements gap mod
				numMiscLeft = CalculateRemaining(sfb.miscellany);
				// numMiscLeft > 0 is checked first, so the retry loop below can find a piece with
				// stock left.
				if (_gate == 0 && sfb.miscellany.Length > 0 && numMiscLeft > 0) {
						do {
								fenceToUse = Random.Range(0, sfb.miscellany.Length);
						} while (sfb.miscellany[fenceToUse].fenceObject == null || sfb.miscellany[fenceToUse].numberLeft == 0);
						CreateAndPositionFence(sfb.miscellany[fenceToUse], true);
						sfb.miscellany[fenceToUse].numberLeft--;
				} else {
						// probBrokenFence is read as a percentage. For example, 20 gives roughly
						// one broken piece in five. With no good pieces, broken is forced to 0, so
						// the broken branch is taken.
						float broken = Random.Range(0f, 100f);
						if (sfb.goodFences.Length == 0)
								broken = 0;
						else
								numGoodLeft = CalculateRemaining(sfb.goodFences);
						if ((broken > probBrokenFence) || (sfb.brokenFences.Length == 0 && sfb.goodFences.Length > 0 && numGoodLeft != 0)) {
								// If the chosen pool has run out, nothing is placed for this slot,
								// but the counter still advances.
								if (sfb.goodFences.Length > 0 && numGoodLeft > 0) {
										do {
												fenceToUse = Random.Range(0, sfb.goodFences.Length);
										} while (sfb.goodFences[fenceToUse].fenceObject == null || sfb.goodFences[fenceToUse].numberLeft == 0);
										CreateAndPositionFence(sfb.goodFences[fenceToUse], false);
										sfb.goodFences[fenceToUse].numberLeft--;
								}
						} else {
								numBrokenLeft = CalculateRemaining(sfb.brokenFences);
								if (sfb.brokenFences.Length > 0 && numBrokenLeft > 0) {							// using broken fences
										do {
												fenceToUse = Random.Range(0, sfb.brokenFences.Length);
										} while (sfb.brokenFences[fenceToUse].fenceObject == null || sfb.brokenFences[fenceToUse].numberLeft == 0);
										CreateAndPositionFence(sfb.brokenFences[fenceToUse], false);
										sfb.brokenFences[fenceToUse].numberLeft--;
								}
						}
			}
			// work out rotations for the next fence (ignore if last fence is a GAP - ie its a fence post fence)
			if (_gate != 0) {
				HandleFenceRotation();
			}
			fence++;
			// The loop ends in one of three ways. It can stop after noOfFences pieces. It can stop
			// once the minimum length is reached. Or, when stopAfterLengthReached is off, it stops
			// only after both the count and the length are satisfied.
			reachedMinimumLength = fenceLength >= fenceMustBeAtLeastThisLong;
			if (CalculateRemaining(sfb.goodFences) + CalculateRemaining(sfb.brokenFences) + CalculateRemaining(sfb.miscellany) == 0)
				break;
		} while((fence < noOfFences && !haveMinimumFenceLength) || (!reachedMinimumLength && haveMinimumFenceLength && stopAfterLengthReached) ||
				(haveMinimumFenceLength && !stopAfterLengthReached && (!reachedMinimumLength || fence < noOfFences))); // create fence pieces until we reach the desired length
		// finally if we are using a fence post, place one at the end of the fence
		if (sfb.FencePostObject != null)
				CreatePost(fencePosition);
	}
	// check how many elements are left for a particular fence array
	public int CalculateRemaining(SimpleFenceBuilderAssets.Fences[] pieces) {
		if (pieces.Length == 0)
			return 0;
		int NumberLeft = 0;
		for (int i = 0; i < pieces.Length; i++) {
			// Pieces with no object are not counted, so their stock cannot make the random pick
			// loops look for them.
			if (pieces[i].fenceObject != null)
				NumberLeft += pieces[i].numberLeft;
		}
		return NumberLeft;
	}
	// reset the number left
	public void ResetNumbersLeft(SimpleFenceBuilderAssets.Fences[] pieces) {
		if (pieces.Length > 0) {
			for (int i = 0; i < pieces.Length; i++) {
				// A maximum of 0 means the piece is effectively unlimited (9999 per build).
				pieces[i].numberLeft = (pieces[i].maxNoAvailable == 0) ? 9999 : pieces[i].maxNoAvailable;
			}
		}
	}

public void CreateRepeatedPattern() {
		if (sfb.repeatingPattern.Length == 0)
				return;
		this.Reset();
		this.GroundAnchor();
		//set random seed
		Random.seed = seed;
		// set rotation
		fenceRotation = transform.localEulerAngles.y;
		// get starting position
		fencePosition = transform.position;
		fencePosition = new Vector3(fencePosition.x, fencePosition.y + sinkIntoTerrain, fencePosition.z);
		// get starting height
		height = SampleTerrain(fencePosition);
		int fenceCount = 0;
		fenceToUse = 0;
		fenceLength = 0;
		cumulativeRotation = 0;
		fenceTurnLength = FenceTurns[0].afterLength;	// the length before we change angle
		fenceTurnIndex = 0;			// the current turn setting
		do {
			oldHeight = height;
			if (sfb.repeatingPattern[fenceToUse] != null)
				this.CreateAndPositionFence(sfb.repeatingPattern[fenceToUse], true);
			// ignore if last fence is a GAP - ie its a fence post fence
			if (!sfb.repeatingPattern[fenceToUse].fenceObject.name.StartsWith("Gap")) {
				HandleFenceRotation();
			}
			fenceToUse++;
			// Wraps the index so the pattern repeats. For example, with 3 entries it goes
			// 0,1,2,0,1,...
			if (fenceToUse == sfb.repeatingPattern.Length)
				fenceToUse = 0;
			fenceCount++;
			reachedMinimumLength = (fenceLength >= fenceMustBeAtLeastThisLong);
		} while ((fenceCount < noOfFences && !haveMinimumFenceLength) || (!reachedMinimumLength && haveMinimumFenceLength && stopAfterLengthReached) ||
				(haveMinimumFenceLength && !stopAfterLengthReached && (!reachedMinimumLength || fenceCount < noOfFences)));
		if (sfb.FencePostObject != null)
			CreatePost(fencePosition);
	}

	void HandleFenceRotation() {
		// handle rotations
		if (rotationType == _rotationType.Random) {
			// Measured from the anchor's heading each time, so random turns do not add up and the
			// fence keeps its overall direction. The int Range excludes the maximum, so ±10 gives
			// -10..9.
			if (keepInGeneralDirection)							// rotations for next fences, stays in the same general direction
				fenceRotation = transform.localEulerAngles.y + Random.Range(-maxRandomRotation, maxRandomRotation);
			else
				fenceRotation += Random.Range(-maxRandomRotation, maxRandomRotation);
		} else {
			// The fixed turn adds up piece by piece, so 10 degrees per piece bends the fence in a
			// steady curve.
			fenceRotation += fixedRotation;
			if (rotationPlusMinus != 0)
				fenceRotation += Random.Range(-rotationPlusMinus, rotationPlusMinus);
		}
		// Set-distance turns already made are kept in cumulativeRotation and added back here. This
		// stops a Random heading taken from the anchor from undoing them.
		if (rotationType == _rotationType.Random && keepInGeneralDirection)
			fenceRotation += cumulativeRotation;
		if (applyTurn && turnsAtSetTimes) {
			// The index was already advanced when the distance was reached, so the turn that is
			// due is the previous entry. Index 0 means it wrapped, so the last used entry,
			// fenceTurnsSize-1, is due.
			int Fence = fenceTurnsSize - 1;
			if (fenceTurnIndex != 0)
					Fence = fenceTurnIndex - 1;
			fenceRotation += FenceTurns[Fence].turnAngle;		// add on to existing random rotation
			cumulativeRotation += FenceTurns[Fence].turnAngle;
			applyTurn = false;
		}		
	}

void FollowSlope(GameObject obj, SimpleFenceBuilderAssets._primaryAxis Axis, Vector3 pt1, Vector3 pt2) {
	// get the angle between the two transforms
	float angle = GetAngle(pt2, pt1);
	// Vector3.Angle is never negative, so the sign comes from whether the ground rose or fell. For
	// example, a step of 3 forward and 1 up gives about 18.4 degrees, negated to tilt the piece
	// upward.
	if (height > oldHeight)
		angle = -angle;
	switch(Axis) {
		case SimpleFenceBuilderAssets._primaryAxis.zAxis:
			obj.transform.Rotate(angle, 0, 0);
			break;
		case SimpleFenceBuilderAssets._primaryAxis.xAxis:
			// Pieces whose length runs along X pitch about Z instead, with the opposite sign.
			obj.transform.Rotate(0, 0, -angle);
			break;
	}
	// Kept so the next post leans to match the slope of the piece it joins.
	lastAngle = angle;
}

void CreatePost(Vector3 postPosition) {	
	if(sfb.FencePostObject == null)
		return;
	GameObject post = Instantiate(sfb.FencePostObject, fencePosition, Quaternion.AngleAxis(fenceRotation, Vector3.up));
	post.transform.parent = transform;
	// With chaining on, each piece is parented to the one before, so moving or deleting one piece
	// carries everything after it.
	if (chainLinkFences) {							// make it a chained fence, fence parents next fence
			if (_prevFenceObject != null)
					post.transform.parent = _prevFenceObject.transform;
	}
	_prevFenceObject = post.transform.gameObject;

	// see if we can get down to the ground
	height = SampleTerrain(fencePosition);
	post.transform.Rotate(lastAngle, 0, 0);
}
GameObject CreateFence(GameObject obj, Vector3 pos, float rot, SimpleFenceBuilderAssets._primaryAxis Axis) {
	if (Axis == SimpleFenceBuilderAssets._primaryAxis.xAxis)
		rot -= 90f;
	return Instantiate(obj, pos, Quaternion.AngleAxis(rot, Vector3.up));
}
void CreateAndPositionFence(SimpleFenceBuilderAssets.Fences FenceToPlace, bool GapCheck) {
	// see if we need to create a post prior to the fence
	if ((FenceToPlace.extraFencePosts == SimpleFenceBuilderAssets._posts.Before || FenceToPlace.extraFencePosts == SimpleFenceBuilderAssets._posts.Both) || (FenceToPlace.fenceObject.name.StartsWith("Gap") & GapCheck))
		if (sfb.FencePostObject != null)
			CreatePost(fencePosition);
	// create the fence
	GameObject newFence = CreateFence(FenceToPlace.fenceObject, fencePosition, fenceRotation, FenceToPlace.primaryAxis);
	if (!FenceToPlace.pivotOverride)
		newFence.transform.Translate(FenceToPlace.pivotOffset);

	// make it a chained fence, fence parents next fence
	newFence.transform.parent = transform;
	if (chainLinkFences) {
		if (_prevFenceObject != null)
				newFence.transform.parent = _prevFenceObject.transform;
	}
	_prevFenceObject = newFence;
	Vector3 savePosition = fencePosition;
	// now get the position for the next fence
	fencePosition += GetTransformVector(newFence, padding, FenceToPlace.lengthOverride ? FenceToPlace.setLengthAt : FenceToPlace.fenceLength, FenceToPlace.primaryAxis);

		// see if we can get down to the ground
		height = SampleTerrain(fencePosition);
		// Lifts or drops the next start point by the change in ground height since the previous
		// piece began.
		fencePosition += new Vector3(0, height - oldHeight, 0);


	// do we need to rotate to align to a slope
	if (fenceFollowsSlope) {
		this.FollowSlope(newFence, FenceToPlace.primaryAxis, savePosition, fencePosition);		
	}
		// keep track of the fence length
	fenceLength += FenceToPlace.fenceLength;

	// are turns supposed to occur at specific distances
	if (((fenceLength >= fenceTurnLength && turnsAtSetTimes) && (fenceTurnIndex != FenceTurns.Length && fenceTurnIndex != fenceTurnsSize)
			&& !repeatTurnPattern) || ((fenceLength >= fenceTurnLength && turnsAtSetTimes) && repeatTurnPattern)) {
		fenceTurnIndex++;
		// check if we have finished the array or 1D number
		if ((fenceTurnIndex == FenceTurns.Length || fenceTurnIndex == fenceTurnsSize))
			if (repeatTurnPattern)		// should we go back to the start?
				fenceTurnIndex = 0;
		applyTurn = true;
		// Guards the read when the index reached the array end and did not wrap.
		if (fenceTurnIndex < FenceTurns.Length)
			fenceTurnLength = fenceLength + FenceTurns[fenceTurnIndex].afterLength;
	}
	// see if we need to create a post after the fence
	if (FenceToPlace.extraFencePosts == SimpleFenceBuilderAssets._posts.After || FenceToPlace.extraFencePosts == SimpleFenceBuilderAssets._posts.Both)
		if (sfb.FencePostObject != null)
			CreatePost(fencePosition);
}
void CreateAndPositionFence(SimpleFenceBuilderAssets.FencesRepeated FenceToPlace, bool GapCheck) {
	// see if we need to create a post prior to the fence
	if ((FenceToPlace.extraFencePosts == SimpleFenceBuilderAssets._posts.Before || FenceToPlace.extraFencePosts == SimpleFenceBuilderAssets._posts.Both) || (FenceToPlace.fenceObject.name.StartsWith("Gap") & GapCheck))
		if (sfb.FencePostObject != null)
			CreatePost(fencePosition);
	// create the fence
	GameObject newFence = CreateFence(FenceToPlace.fenceObject, fencePosition, fenceRotation, FenceToPlace.primaryAxis);
	if (!FenceToPlace.pivotOverride)
		newFence.transform.Translate(FenceToPlace.pivotOffset);

	// make it a chained fence, fence parents next fence
	newFence.transform.parent = transform;
	if (chainLinkFences) {
		if (_prevFenceObject != null)
				newFence.transform.parent = _prevFenceObject.transform;
	}
	_prevFenceObject = newFence;
	Vector3 savePosition = fencePosition;
	// now get the position for the next fence
	fencePosition += GetTransformVector(newFence, padding, FenceToPlace.lengthOverride ? FenceToPlace.setLengthAt : FenceToPlace.fenceLength, FenceToPlace.primaryAxis);

		// see if we can get down to the ground
height = SampleTerrain(fencePosition);
fencePosition += new Vector3(0, height - oldHeight, 0);

	// do we need to rotate to align to a slope
	if (fenceFollowsSlope) {
		this.FollowSlope(newFence, FenceToPlace.primaryAxis, savePosition, fencePosition);		
	}
		// keep track of the fence length
	fenceLength += FenceToPlace.fenceLength;

	// are turns supposed to occur at specific distances
	if (((fenceLength >= fenceTurnLength && turnsAtSetTimes) && (fenceTurnIndex != FenceTurns.Length && fenceTurnIndex != fenceTurnsSize)
			&& !repeatTurnPattern) || ((fenceLength >= fenceTurnLength && turnsAtSetTimes) && repeatTurnPattern)) {
			fenceTurnIndex++;
			// check if we have finished the array or 1D number
			if ((fenceTurnIndex == FenceTurns.Length || fenceTurnIndex == fenceTurnsSize))
					if (repeatTurnPattern)		// should we go back to the start?
							fenceTurnIndex = 0;
			applyTurn = true;
			if (fenceTurnIndex < FenceTurns.Length)
					fenceTurnLength = fenceLength + FenceTurns[fenceTurnIndex].afterLength;
	}
	// see if we need to create a post after the fence
	if (FenceToPlace.extraFencePosts == SimpleFenceBuilderAssets._posts.After || FenceToPlace.extraFencePosts == SimpleFenceBuilderAssets._posts.Both)
		if (sfb.FencePostObject != null)
			CreatePost(fencePosition);
}

Vector3 GetTransformVector(GameObject obj, float padding, float length, SimpleFenceBuilderAssets._primaryAxis Axis) {
	Vector3 rot = Vector3.zero;
	switch(Axis) {
		case SimpleFenceBuilderAssets._primaryAxis.zAxis:
			// Padding is scaled by length. For example, length 2 with padding 0.1 steps 2.2 units
			// along forward.
			rot = obj.transform.TransformVector(Vector3.forward + new Vector3(0, 0, padding))*length;
			break;
		case SimpleFenceBuilderAssets._primaryAxis.xAxis:
			// Left times -length gives a step to the right, so xAxis pieces chain toward +X.
			rot = obj.transform.TransformVector(Vector3.left - new Vector3(padding, 0, 0))*-length;
			break;
	}
	return rot;
}

float GetAngle(Vector3 newPos, Vector3 oldPos) {
	float angle = 0;
	
	Vector3 newTrans = newPos - oldPos;
	Vector3 newTransSansPitch = new Vector3(newTrans.x, 0, newTrans.z);
	// This is the angle between the step and its flat projection: the slope angle in degrees, from
	// 0 to 90.
	angle = Vector3.Angle(newTrans, newTransSansPitch);
	return angle;
}
}
