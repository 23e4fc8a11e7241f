/*
 * Logic for one fish in a Group. At Start it finds its parent Group, takes a size from its
 * collider width and a rank from that size times the group's aggression. TestCollision casts a
 * forward ray of that size and sorts whatever it hits into a MemberState. Hitting the shared
 * target makes the group move the target and redraw every member's offset. The group calls
 * SetMemberAlert to aim a member away from a threat. Speed handling is left to subclasses that
 * override SetSpeed.
 */
using UnityEngine;
using System.Collections;

namespace Hierarchy
{
    /// <summary>
    /// Values returned by TestCollision and passed to SetSpeed; Alert covers hits that are not the
    /// target, an obstacle or a ranked member.
    /// </summary>
    public enum MemberState
    {
        Normal,
        AvoidObstacle,
        Alert,
        GroupAlert,
        ReturnToNormal
    }

    public class Member : MonoBehaviour
    {
        public Group parentGroup;
        public Transform target;
        public MemberState currentState;

        //Forward checking for obstacles
        public int mySize;
        public int myRank;
        public bool leader;

        public float ramp;


        //Set from the parent group
        public Transform SetTarget { set { target = value; } }
        /// <summary>
        /// Random displacement from the shared target, so members spread out instead of converging
        /// on one point; it is zero for the leader.
        /// </summary>
        public Vector3 targetOffset = Vector3.zero;

        //Get calculated at Start
        public int MemberSize { get { return mySize; } }
        public int MemberRank { get { return myRank; } }

        //When a member is a leader other members take them as a target to follow
        //change leader to a fish call the direction will be taken from its forward vector
        public bool SetLeader { set { leader = value; targetOffset = Vector3.zero; } }

        public Vector3 choiceDirection = Vector3.zero;


        public void Start()
        {
            // Must be found before CalculateSizeAndRank, which reads the group's aggression.
            parentGroup = gameObject.GetComponentInParent<Group>();
            gameObject.tag = "Member";

            CalculateSizeAndRank();
        }

        public MemberState TestCollision(out Vector3 threat) 
        {
            threat = Vector3.zero;
            // The ray is mySize long, so larger fish look further ahead; a size of 2 checks 2
            // units in front.
            Vector3 forward = transform.TransformDirection(Vector3.forward);
            RaycastHit hit;

            //A raycast for seeing obstacles and targets
            if (Physics.Raycast(transform.position, forward, out hit, mySize))
            {
                //Leader has reached his target
                //Reset the target
                if (hit.transform == target)
                {
                    // Ray colours differ by case: yellow for the target, magenta for an obstacle,
                    // red for a member and green for anything else.
                    if (parentGroup.ShowGizmos == true)
                    {
                        Debug.DrawRay(transform.position, transform.forward * mySize, Color.yellow);
                    }

                    // Any member that touches the target, not only the leader, moves it for the
                    // whole group and redraws every member's offset.
                    parentGroup.MoveTarget();
                    parentGroup.UpdateOffset();
                    
                    return MemberState.Normal;
                }

                //An obstacle is near
                if (hit.transform.CompareTag("Obstacle") == true)
                {
                    if (parentGroup.ShowGizmos == true)
                    {
                        Debug.DrawRay(transform.position, transform.forward * mySize, Color.magenta);
                    }

                    return MemberState.AvoidObstacle;
                }

                //Another member is near
                //A seperate action
                if (hit.transform.parent != null && hit.transform.parent.CompareTag("Member") == true)
                {
                    if (parentGroup.ShowGizmos == true)
                    {
                        Debug.DrawRay(transform.position, transform.forward * mySize, Color.red);
                    }

                    // Only a hit whose parent has a Fish component is ranked; without one the code
                    // falls through to Alert.
                    Fish fish = hit.transform.parent.GetComponent<Fish>();

                    if (fish != null)
                    {
                        // Example: a rank 15 fish ahead of a rank 10 fish puts the rank 10 fish
                        // into GroupAlert, with the other fish's position as the threat. Equal
                        // ranks fall through to Alert.
                        if (fish.MemberRank > myRank)
                        {
                            threat = fish.transform.position;
                            return MemberState.GroupAlert;
                        }
                        else if (fish.MemberRank < myRank)
                        {
                            return MemberState.Normal;
                        }
                    }
                }
                
                if (parentGroup.ShowGizmos == true)
                {
                    Debug.DrawRay(transform.position, transform.forward * mySize, Color.green);
                }
                
                //Undefined Member
                return MemberState.Alert;
            }
            
            //No collision
            return MemberState.Normal;
        }

        public void SetMemberAlert(Vector3 threatPosition)
        {
            // Members already in GroupAlert keep their current flight direction; this method does
            // not change currentState.
            if (currentState != MemberState.GroupAlert)
            {
                choiceDirection = FlightDirection(threatPosition);
                SetSpeed(MemberState.GroupAlert);
            }
        }

        /// <summary>
        /// The base version only logs; subclasses override it to apply a speed for each state, and
        /// SetMemberAlert and WaitAndReturnToNormal depend on that override.
        /// </summary>
        public virtual void SetSpeed(MemberState state = MemberState.Normal)
        {
            Debug.Log("Base: Set speed should be overridden...");
        }

        public Vector3 RandomDirection()
        {
            // Integer Random.Range excludes its upper bound, so the value is 0 to 4. Values 1 to 4
            // give right, down, up and back, and 0 falls to the default, left. Each has a one in
            // five chance.
            int direction = Random.Range(0, 5);

            switch (direction)
            {
                case 1:
                    return transform.right;
                case 2:
                    return -transform.up;
                case 3:
                    return transform.up;
                case 4:
                    return -transform.forward;
                default:
                    return -transform.right;
            }
        }

        public Vector3 FlightDirection(Vector3 threat)
        {
            // Unit vector pointing from the threat to this member; a threat at the origin and a
            // member at (3,0,4) gives (0.6,0,0.8).
            return -(threat - this.gameObject.transform.position).normalized;
        }

        public void SetOffset()
        {
            // Each axis is drawn in -1..1 and scaled by the group's Separation. With the default
            // of 15, a follower sits up to 15 units from the target on each axis; a leader gets
            // zero.
            targetOffset = CalculateOffset();
        }

        //**********************************************************************************
        //PRIVATE
        //**********************************************************************************

        public Vector3 CalculateOffset()
        {
            //The leader will never have an offset
            if (leader == true)
            {
                return Vector3.zero;
            }
            else
            {
                //Calculate the offset based on normalized position of the individual members
                return new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)) * parentGroup.Separation;
            }
        }

        public void CalculateSizeAndRank()
        {
            Collider collider = gameObject.GetComponentInChildren<Collider>();

            // Collider width along x, rounded, so bounds 1.6 wide give a size of 2; a collider
            // must exist on this object or one of its children.
            mySize = Mathf.RoundToInt(collider.collider.bounds.size.x);
            // With the group's default aggression of 5, size 2 gives rank 10; size 0 gives rank 0.
            myRank = Mathf.RoundToInt(mySize * parentGroup.aggression);
        }

        protected IEnumerator WaitAndReturnToNormal(float t)
        {
            // Coroutine for subclasses: after t seconds it clears ramp and asks the override to
            // apply the ReturnToNormal speed.
            yield return new WaitForSeconds(t);
            ramp = 0.0f;
            SetSpeed(MemberState.ReturnToNormal);
        }
    }
}
