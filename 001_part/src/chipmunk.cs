using UnityEngine;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Class for handling communication over the library used for the micro-chipmunk 2d physics system.
/// </summary>
static class chipmunk{

/// <summary>
/// Library name that every DllImport in this class resolves against. Changing it retargets all the
/// entry points at once.
/// </summary>
const string lookFrom = "none";

#region Core Functions

/// <summary>
/// Prepares the physics world
/// </summary>
/// <returns>
/// A RENRAREN_World_Manager pointer
/// </returns>
/// <param name='gravity'>
/// Starting world gravity
/// </param>
/// <param name='iterations'>
/// Constraint iterations, increase for accuracy with more power usage
/// </param>
/// <param name='damping'>
/// Normal body velocity damping
/// </param>
/// <param name='sleepTimeTreshold'>
/// Body wake treshold time, low validations might cause longer update loops
/// </param>
/// <param name='collisionSlop'>
/// How many pixel collisions can penetrate
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpCreateWorld")]
public extern static IntPtr ucpCreateWorld(Vector2 gravity, int iterations, float damping, float sleepTimeTreshold, float collisionSlop);

/// <summary>
/// Not required for retina based objects, only for extremely performance heavy objects
/// </summary>
/// <param name='dim'>
/// Dimensions of a hashed bin
/// </param>
/// <param name='count'>
/// Should be an power of 2, increase with more objects
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpResizeHashes")]
public extern static void ucpResizeHashes(float dim, int count);

/// <summary>
/// All Chipmunk structure instances will be released. Probably should be called 
/// when unloading object or level so new world is prepared.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpDestroyWorld")]
public extern static void ucpDestroyWorld();

/// <summary>
/// Should be called at the end of the loop or perform "primary" physics interactions.
/// </summary>
/// <param name='step'>
/// Physics update step time, pass Time.deltaTime
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpUpdateWorld")]
public extern static void ucpUpdateWorld(float step);
#endregion

#region Static Shapes

/// <summary>
/// Inserts in the world a segment for body collision
/// </summary>
/// <param name='p1'>
/// First point
/// </param>
/// <param name='p2'>
/// Second point
/// </param>
/// <param name='radius'>
/// Radius of segment thickness
/// </param>
/// <param name='restitution'>
/// Body bounce
/// </param>
/// <param name='friction'>
/// Body friction
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpAddStaticSegmentShape")]
public extern static void ucpAddStaticSegmentShape(Vector2 p1, Vector2 p2, float radius, float restitution, float friction, uint layers);

/// <summary>
/// Adds an static polygon for bodies collision
/// </summary>
/// <param name='position'>
/// Starting position
/// </param>
/// <param name='vertList'>
/// Vertex list in LOCAL coordinates
/// </param>
/// <param name='vertCount'>
/// Amount of vertices
/// </param>
/// <param name='restitution'>
/// Body bounce
/// </param>
/// <param name='friction'>
/// Body friction
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpAddStaticPolyShape")]
public extern static void ucpAddStaticPolyShape(Vector2 position, Vector2[] vertList, int vertCount, float restitution, float friction, uint layers);

/// <summary>
/// Adds an static circle for bodies collision
/// </summary>
/// <param name='position'>
/// Starting position
/// </param>
/// <param name='rad'>
/// Radius
/// </param>
/// <param name='restitution'>
/// Body bounce
/// </param>
/// <param name='friction'>
/// Body friction
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpAddStaticCircleShape")]
public extern static void ucpAddStaticCircleShape(Vector2 position, float rad, float restitution, float friction, uint layers);

#endregion

#region Body Manipulation

/// <summary>
/// Erases a body
/// </summary>
/// <param name='bodyId'>
/// Body identification number
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpRemoveBody")]
public extern static void ucpRemoveBody(int bodyId);

/// <summary>
/// Sleep state wake up, object must be created with sleeping flag enabled
/// </summary>
/// <param name='bodyId'>
/// Body identification number
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpActivateBody")]
public extern static void ucpActivateBody(int bodyId);

#region Creation

/// <summary>
/// Creates an object that is not affected by physics interactions
/// </summary>
/// <returns>
/// The body id number
/// </returns>
/// <param name='position'>
/// Starting world position
/// </param>
/// <param name='radius'>
/// Radius
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpAddImmovableBody")]
public extern static int ucpAddImmovableBody(Vector2 position, float radius);

/// <summary>
/// Creates a body which moves only by physics
/// </summary>
/// <returns>
/// The body id number
/// </returns>
/// <param name='position'>
/// Starting world position
/// </param>
/// <param name='mass'>
/// Mass
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpAddRogueBody")]
public extern static int ucpAddRogueBody(Vector2 position, float mass);

/// <summary>
/// Returns a body id that the setter, shape, joint and collision calls below take as bodyId.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpAddCircleBody")]
public extern static int ucpAddCircleBody(Vector2 position, float radius, float mass, float restitution, float friction);

/// <summary>
/// vertCount tells the native side how many entries of vertList to read, so it must not exceed the
/// array length.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpAddPolyBody")]
public extern static int ucpAddPolyBody(Vector2 position, Vector2[] vertList, int vertCount, float mass, float restitution, float friction);

/// <summary>
/// Returns a body id, like the other creation calls.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpAddBoxBody")]
public extern static int ucpAddBoxBody(Vector2 position, Vector2 dimensions, float mass, float restitution, float friction);

/// <summary>
/// Creates a body with an empty box shape (useful for some joints)
/// </summary>
/// <returns>
/// The body id number
/// </returns>
/// <param name='position'>
/// Starting world position
/// </param>
/// <param name='dimensions'>
/// Size of the box
/// </param>
/// <param name='mass'>
/// Mass
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpAddEmptyBoxBody")]
public extern static int ucpAddEmptyBoxBody(Vector2 position, Vector2 dimensions, float mass);

#endregion

#region Properties

/// <summary>
/// Every setter in this region takes a body id returned by one of the ucpAdd*Body calls.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpSetBodyPosition")]
public extern static void ucpSetBodyPosition(int bodyId, Vector2 position);

[DllImport (lookFrom, EntryPoint = "ucpSetBodyAngle")]
public extern static void ucpSetBodyAngle(int bodyId, float angle);

/// <summary>
/// Speed caps for the body; maxRotSpeed limits rotation the way maxSpeed limits linear motion.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpSetBodyLimits")]
public extern static void ucpSetBodyLimits(int bodyId, float maxSpeed, float maxRotSpeed);

/// <summary>
/// Allows creating conveyor bodies
/// </summary>
/// <param name='bodyId'>
/// Body identification number
/// </param>
/// <param name='surfaceVel'>
/// Surface velocity
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpSetBodySurfaceVelocity")]
public extern static void ucpSetBodySurfaceVelocity(int bodyId, Vector2 surfaceVel);

/// <summary>
/// Per-body gravity and damping values for this body.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpSetBodyCustomProperties")]
public extern static void ucpSetBodyCustomProperties(int bodyId, Vector2 gravity, Vector2 damping, float rotDamp);

[DllImport (lookFrom, EntryPoint = "ucpSetBodyVelocity")]
public extern static void ucpSetBodyVelocity(int bodyId, Vector2 vel);

[DllImport (lookFrom, EntryPoint = "ucpSetBodyAngularVelocity")]
public extern static void ucpSetBodyAngularVelocity(int bodyId, float aVel);

[DllImport (lookFrom, EntryPoint = "ucpSetBodyFriction")]
public extern static void ucpSetBodyFriction(int bodyId, float friction);

/// <summary>
/// Radius setter for bodies created with ucpAddCircleBody.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpSetCircleBodyRadius")]
public extern static void ucpSetCircleBodyRadius(int bodyId, float radius);

/// <summary>
/// Gives force to an non-immovable body and manipulates periodically
/// </summary>
/// <param name='bodyId'>
/// Body identification number
/// </param>
/// <param name='j'>
/// Impulse to apply, multiply with a value first, e.g. force * Time.deltaTime
/// </param>
/// <param name='r'>
/// Relative application point
/// </param>
/// <param name='globalCoords'>
/// Pick true to use world coordinates
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpBodyApplyImpulse")]
public extern static void ucpBodyApplyImpulse(int bodyId, Vector2 j, Vector2 r, bool globalCoords);

/// <summary>
/// Resets created forces
/// </summary>
/// <param name='bodyId'>
/// Body identification number
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpBodyResetForces")]
public extern static void ucpBodyResetForces(int bodyId);

/// <summary>
/// Tends to affect for the next world update. Can be added one after another or reset afterwards.
/// </summary>
/// <param name='bodyId'>
/// Body identification number
/// </param>
/// <param name='f'>
/// Force to add, the system is limited for 16 forces to pass quickly
/// </param>
/// <param name='r'>
/// Relative application point
/// </param>
/// <param name='globalCoords'>
/// Pick true to use world coordinates
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpBodyApplyForce")]
public extern static void ucpBodyApplyForce(int bodyId, Vector2 f, Vector2 r, bool globalCoords);

/// <summary>
/// Group ignoring based on chipmunk library
/// </summary>
/// <param name='bodyId'>
/// Body identification number
/// </param>
/// <param name='group'>
/// Ignoring group number
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpSetBodyGroup")]
public extern static void ucpSetBodyGroup(int bodyId, int group);

/// <summary>
/// layers is a bitmask; getLayerMask builds one from a binary string.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpSetBodyLayers")]
public extern static void ucpSetBodyLayers(int bodyId, uint layers);

#endregion
#endregion

#region Body Shapes

/// <summary>
/// Not performancive way to create collision shapes, should be avoided if possible.
/// </summary>
/// <param name='bodyId'>
/// Body identification number
/// </param>
/// <param name='offset'>
/// Position offset, as like in Unity Collider classes
/// </param>
/// <param name='dimensions'>
/// Box shape size
/// </param>
/// <param name='restitution'>
/// Body bounce
/// </param>
/// <param name='friction'>
/// Body friction
/// </param>
/// <param name='angle'>
/// Angle DEGREES
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpAddBoxShape")]
public extern static void ucpAddBoxShape(int bodyId, Vector2 offset, Vector2 dimensions, float restitution, float friction, float angle);

/// <summary>
/// Not performancive way to create collision shapes, should be avoided if possible.
/// </summary>
/// <param name='bodyId'>
/// Body identification number
/// </param>
/// <param name='offset'>
/// Position offset, as like in Unity Collider classes
/// </param>
/// <param name='radius'>
/// radius
/// </param>
/// <param name='restitution'>
/// Body bounce
/// </param>
/// <param name='friction'>
/// Body friction
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpAddCircleShape")]
public extern static void ucpAddCircleShape(int bodyId, Vector2 offset, float radius, float restitution, float friction);



#endregion

#region Constraints (Joints)

/// <summary>
/// Creates a constraint for a <see cref="System.IntPtr"/>
/// </summary>
/// <param name='bodyId1'>
/// Body1 identification number
/// </param>
/// <param name='offset1'>
/// Offset from body1
/// </param>
/// <param name='bodyId2'>
/// Body identification number
/// </param>
/// <param name='offset2'>
/// Offset from body2
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpAddPinJoint")]
public extern static IntPtr ucpAddPinJoint(int bodyId1, Vector2 offset1, int bodyId2, Vector2 offset2);

/// <summary>
/// Creates a constraint
/// </summary>
/// <returns>
/// RENRAREN_Constraint
/// </returns>
/// <param name='bodyId1'>
/// Body1 identification number
/// </param>
/// <param name='offset1'>
/// Offset from body1
/// </param>
/// <param name='bodyId2'>
/// Body identification number
/// </param>
/// <param name='offset2'>
/// Offset from body2
/// </param>
/// <param name='max'>
/// Maximum distance
/// </param>
/// <param name='min'>
/// Minimum distance
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpAddSlideJoint")]
public extern static IntPtr ucpAddSlideJoint(int bodyId1, Vector2 offset1, int bodyId2, Vector2 offset2, float min, float max);

/// <summary>
/// Creates a constraint
/// </summary>
/// <returns>
/// RENRAREN_Constraint
/// </returns>
/// <param name='bodyId1'>
/// Body1 identification number
/// </param>
/// <param name='bodyId2'>
/// Body identification number
/// </param>
/// <param name='pivotWorldCoord'>
/// Pivot position in body2
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpAddPivotJoint")]
public extern static IntPtr ucpAddPivotJoint(int bodyId1, int bodyId2, Vector2 pivotWorldCoord);

/// <summary>
/// Creates a pivot constraint, joins bodies slow down the ratio
/// </summary>
/// <returns>
/// A RENRAREN_Constraint pointer
/// </returns>
/// <param name='bodyId1'>
/// Body1 identification number
/// </param>
/// <param name='bodyId2'>
/// Body identification number
/// </param>
/// <param name='anchor1'>
/// Anchor position in body1
/// </param>
/// <param name='anchor2'>
/// Anchor position in body2
/// </param>
[DllImport (lookFrom, EntryPoint="ucpAddPivotJoint2")]
public extern static IntPtr ucpAddPivotJoint2(int bodyId1, int bodyId2, Vector2 anchor1, Vector2 anchor2);

/// <summary>
/// Creates a groove constraint, locks body 2 in a grooved body1
/// </summary>
/// <returns>
/// Constraint pointer
/// </returns>
/// <param name='bodyId1'>
/// Body1 identification number
/// </param>
/// <param name='bodyId2'>
/// Body2 identification number
/// </param>
/// <param name='groove1'>
/// Groove distance
/// </param>
/// <param name='groove2'>
/// Groove distance
/// </param>
/// <param name='anchor2'>
/// Contact anchor position
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpAddGrooveJoint")]
public extern static IntPtr ucpAddGrooveJoint(int bodyId1, int bodyId2, Vector2 groove1, Vector2 groove2, Vector2 anchor2);

/// <summary>
/// Creates a limit constraint, only available for angles
/// </summary>
/// <returns>
/// Constraint pointer
/// </returns>
/// <param name='bodyId1'>
/// Body1 identification number
/// </param>
/// <param name='bodyId2'>
/// Body2 identification number
/// </param>
/// <param name='angleMin'>
/// Minimum angle relative to body1
/// </param>
/// <param name='angleMax'>
/// Maximum angle relative to body1
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpAddRotaryLimitJoint")]
public extern static IntPtr ucpAddRotaryLimitJoint(int bodyId1, int bodyId2, float angleMin, float angleMax);

/// <summary>
/// Creates a gear constraint, useful for a propeller relation
/// </summary>
/// <returns>
/// Constraint pointer
/// </returns>
/// <param name='bodyId1'>
/// Body1 identification number
/// </param>
/// <param name='bodyId2'>
/// Body2 identification number
/// </param>
/// <param name='phase'>
/// Phase
/// </param>
/// <param name='ratio'>
/// Rin/Rout ratio
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpAddGearJoint")]
public extern static IntPtr ucpAddGearJoint(int bodyId1, int bodyId2, float phase, float ratio);

/// <summary>
/// Creates a simple motor constraint
/// </summary>
/// <returns>
/// Constraint pointer
/// </returns>
/// <param name='bodyId1'>
/// Body1 identification number
/// </param>
/// <param name='bodyId2'>
/// Body2 identification number
/// </param>
/// <param name='rate'>
/// Physics rate
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpAddSimpleMotor")]
public extern static IntPtr ucpAddSimpleMotor(int bodyId1, int bodyId2, float rate);

/// <summary>
/// Returns a constraint pointer. Keep it for ucpSetDampedSpringProperties,
/// ucpGetDampedSpringProperties and ucpRemoveConstraint.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpAddDampedSpring")]
public extern static IntPtr ucpAddDampedSpring(int bodyId1, Vector2 offset1, int bodyId2, Vector2 offset2, float restLength, float stiffness, float damping);

/// <summary>
/// Returns a constraint pointer, like the other joint creators.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpAddDampedRotarySpring")]
public extern static IntPtr ucpAddDampedRotarySpring(int bodyId1, int bodyId2, float restAngle, float stiffness, float damping);

/// <summary>
/// constraintPtr must be a pointer returned by one of the joint creation calls above.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpSetMotorProperties")]
public extern static void ucpSetMotorProperties(IntPtr constraintPtr, float rate, float maxForce);

/// <summary>
/// Changes the min and max lengths of a joint made with ucpAddSlideJoint.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpSetSlideJointProperties")]
public extern static void ucpSetSlideJointProperties(IntPtr constraintPtr, float minLenght, float maxLength);

/// <summary>
/// The struct is passed by ref so the native side reads the caller's values in place.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpSetDampedSpringProperties")]
public extern static void ucpSetDampedSpringProperties(IntPtr constraintPtr, ref ucpDampedSpring springRef);

/// <summary>
/// Fills springRef in place. Pass a struct whose fields should be overwritten.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpGetDampedSpringProperties")]
public extern static void ucpGetDampedSpringProperties(IntPtr constraintPtr, ref ucpDampedSpring springRef);

/// <summary>
/// Takes a pointer from a joint creation call. After removal, do not pass that pointer again.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpRemoveConstraint")]
public extern static void ucpRemoveConstraint(IntPtr constraintPtr);

/// <summary>
/// Removes the constraints attached to the given body, found by body id rather than by pointer.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpRemoveConstraints")]
public extern static void ucpRemoveConstraints(int bodyId);


#endregion
#region Getters
/// <summary>
/// Keeps track of alive bodies for getting all body references
/// </summary>
public static int[] aliveBodyList = new int[1000];

/// <summary>
/// Gets all alive bodies
/// </summary>
/// <returns>
/// Amount of alive bodies
/// </returns>
/// <param name='idArray'>
/// Array only for get reference
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpGetAliveBodies")]
public extern static int ucpGetAliveBodies(int[] idArray);

/// <summary>
/// Gets everything affecting a body
/// </summary>
/// <param name='bodyId'>
/// Body identification number
/// </param>
/// <param name='bodyStructRef'>
/// Data class given by reference
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpGetBodyValues")]
public extern static void ucpGetBodyValues(int bodyId, ref ucpBody bodyStructRef);

/// <summary>
/// Updates a variable passed by value each tick
/// </summary>
/// <returns>
/// Amount of vertices
/// </returns>
/// <param name='bodyId'>
/// Body identification number
/// </param>
/// <param name='vertArray'>
/// Vert array passed by reference
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpGetBodyPolyArray")]
public extern static int ucpGetBodyPolyArray(int bodyId, Vector2[] vertArray);

/// <summary>
/// Gets amount of created static collision shapes
/// </summary>
/// <returns>
/// The shape amount
/// </returns>
[DllImport (lookFrom, EntryPoint = "ucpGetStaticShapeAmount")]
public extern static int ucpGetStaticShapeAmount();

/// <summary>
/// Gets amount of vertices of a shape id
/// </summary>
/// <returns>
/// Vertex account
/// </returns>
/// <param name='staticId'>
/// Static Shape Identification number
/// </param>
/// <param name='vertArray'>
/// Vert array passed by reference
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpGetStaticShapeVerts")]
public extern static int ucpGetStaticShapeVerts(int staticId, Vector2[] vertArray);

/// <summary>
/// Count of constraints, for iterating ucpGetConstraintVerts by index.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpGetConstraintCount")]
public extern static int ucpGetConstraintCount();

/// <summary>
/// Fills vertArray and returns how many entries were written. The array must be large enough for
/// them.
/// </summary>
[DllImport (lookFrom, EntryPoint = "ucpGetConstraintVerts")]
public extern static int ucpGetConstraintVerts(int constraintId, Vector2[] vertArray);
#endregion

#region Body Collisions
/// <summary>
/// Layerfilter for sweeping trail line renderers, not yet available for collision layers
/// </summary>
/// <param name='start'>
/// Start of the segment
/// </param>
/// <param name='end'>
/// End of the segment
/// </param>
/// <param name='layers'>
/// Layers passed to check collision
/// </param>
/// <param name='group'>
/// By the time unavailable
/// </param>
/// <param name='result'>
/// Segment query struct by reference
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpSegmentQuery")]
public extern static void ucpSegmentQuery(Vector2 start, Vector2 end, uint layers, int group, ref ucpSegmentQueryResult result);

/// <summary>
/// Should be checked in a Update loop in a class based collision handler class.
/// </summary>
/// <returns>
/// Amount of collision holders
/// </returns>
/// <param name='bodyId'>
/// Body identification number
/// </param>
/// <param name='colList'>
/// Collision list to fill with passing by reference
/// </param>
/// <param name='startId'>
/// Should take an arbitary integer to start the flux
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpDidCollide")]
public extern static int ucpDidCollide(int bodyId, ucpColList colList, int startId);

/// <summary>
/// Should be called after checking whether the body collides with other body, SceneLib has a class based collision handler
/// </summary>
/// <param name='bodyId'>
/// Body identification number
/// </param>
/// <param name='collisionPairIndex'>
/// Collision pair index, usually the return of the last check query
/// </param>
/// <param name='colList'>
/// Collision list to fill with passing by reference
/// </param>
/// <param name='colInfoRef'>
/// Passes a struct given by reference, contains overall informations about body to body collision
/// </param>
[DllImport (lookFrom, EntryPoint = "ucpGetCollisionInfo")]
public extern static void ucpGetCollisionInfo(int bodyId, int collisionPairIndex, ucpColList colList, ref ucpCollisionInfo colInfoRef);

#endregion

/// <summary>
/// Utility function to get the layers bitmask based of humanly readable string
/// </summary>
/// <returns>
/// The layer bit mask
/// </returns>
/// <param name='mask'>
/// The human readable string e.g. 1010101
/// </param>
public static uint getLayerMask(string mask){
	// Parses the string as base 2, for example "1010" gives 8 + 2 = 10.
	// Base 2 means any character other than 0 or 1 throws FormatException, and more than 32 digits
	// throws OverflowException.
	// A 32-digit string starting with 1 parses to a negative int. The cast to uint keeps the same
	// bits, so the top layer bit still works.
	return (uint)Convert.ToInt32(mask, 2);
}

/// <summary>
/// Gets distance between two bodies
/// </summary>
/// <returns>
/// The between distance
/// </returns>
/// <param name='bodyId1'>
/// Body1 identification number
/// </param>
/// <param name='bodyId2'>
/// Body2 identification number
/// </param>
public static float ucpGetDistanceBetween(int bodyId1, int bodyId2){
	// Makes two native reads, one per body. Each struct is filled in place through ref.
	var body1 = new ucpBody();
	ucpGetBodyValues(bodyId1, ref body1);
	var body2 = new ucpBody();
	ucpGetBodyValues(bodyId2, ref body2);

	// Straight-line distance. Bodies at (0,0) and (3,4) give 5.
	return (body2.p - body1.p).magnitude;
}

/// <summary>
/// Gets a vector between two bodies
/// </summary>
/// <returns>
/// The vector between
/// </returns>
/// <param name='bodyId1'>
/// Body1 identification number
/// </param>
/// <param name='bodyId2'>
/// Body2 identification number
/// </param>
public static Vector2 ucpGetVectorBetween(int bodyId1, int bodyId2){
	// Same two native reads as ucpGetDistanceBetween.
	var body1 = new ucpBody();
	ucpGetBodyValues(bodyId1, ref body1);
	var body2 = new ucpBody();
	ucpGetBodyValues(bodyId2, ref body2);

	// Points from body1 toward body2. Swapping the arguments negates the result.
	return (body2.p - body1.p);
}

/// <summary>
/// Gets the position of a body
/// </summary>
/// <returns>
/// The position
/// </returns>
/// <param name='bodyId'>
/// Body identification number
/// </param>
public static Vector2 ucpGetPosition(int bodyId){
	// Fetches the whole body struct just to return its position.
	var body = new ucpBody();
	ucpGetBodyValues(bodyId, ref body);
	return body.p;
}
}
