using UnityEngine;

namespace Hierarchy
{
    /// <summary>
    /// The member that swims: each frame it tests what lies ahead, steers by the result and moves
    /// forward at the speed its state takes from the parent group.
    /// </summary>
    public class Fish : Member
    {
        public float speed;
        public float turnRate = 3.0f;                           //Share of the way to the target's direction turned per second
        public float alertTime = 2.0f;                          //Seconds of flight before returning to normal

        private bool Fleeing { get { return IsAlert(currentState); } }

        private static bool IsAlert(MemberState state)
        {
            return state == MemberState.Alert || state == MemberState.GroupAlert;
        }

        public override void SetSpeed(MemberState state = MemberState.Normal)
        {
            bool alert = IsAlert(state);

            //Only a new alert starts the way back to normal
            if (alert == true && Fleeing == false)
            {
                StartCoroutine(WaitAndReturnToNormal(alertTime));
            }

            currentState = state;

            if (alert == true)
            {
                speed = (leader == true) ? parentGroup.chaseSpeed : parentGroup.alertSpeed;
            }
            else if (state != MemberState.ReturnToNormal)
            {
                speed = parentGroup.normalSpeed;
            }
        }

        void Update()
        {
            Vector3 threat;
            MemberState state = TestCollision(out threat);

            if (IsAlert(state) == true)
            {
                //An Alert gives no position: the threat is what lies ahead, within mySize
                if (state == MemberState.Alert)
                {
                    threat = transform.position + transform.forward * mySize;
                }

                if (parentGroup.useAlerts == true)
                {
                    parentGroup.ReportMemberAlert(threat);
                }

                //Darts away at once
                choiceDirection = FlightDirection(threat);
                transform.forward = choiceDirection;
                SetSpeed(state);
            }
            //A fleeing fish keeps its flight until WaitAndReturnToNormal ends it
            else if (Fleeing == false)
            {
                if (state == MemberState.AvoidObstacle)
                {
                    choiceDirection = RandomDirection();
                    transform.forward = choiceDirection;
                }
                else
                {
                    choiceDirection = (target.position + targetOffset - transform.position).normalized;
                }

                //Ease the flight speed back to normal as the ramp grows
                if (currentState == MemberState.ReturnToNormal)
                {
                    ramp = Mathf.Clamp01(ramp + Time.deltaTime);
                    speed = Mathf.Lerp(speed, parentGroup.normalSpeed, ramp);

                    if (ramp == 1.0f)
                    {
                        SetSpeed(MemberState.Normal);
                    }
                }
                else
                {
                    SetSpeed(state);
                }
            }

            transform.forward = Vector3.Lerp(transform.forward, choiceDirection, turnRate * Time.deltaTime);
            transform.position = transform.position + transform.forward * speed * Time.deltaTime;
        }
    }
}
