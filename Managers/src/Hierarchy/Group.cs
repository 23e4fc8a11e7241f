using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace Hierarchy
{
    /// <summary>
    /// Needs at least one child Member; _members[0] throws on an empty group.
    /// </summary>
    public class Group : Range
    {
        private List<Member> _members;
        
        private bool _possibleAlert = false;
        private int _alertCount = 0;

        public bool useAlerts = true;

        public float intelligence = 3.0f;                       //Attempt to balance the group around the aggressive
        public float aggression = 5.0f;                         //Prospective multuplier applied to size = rank - the higher the rank the more movement
    
        public float normalSpeed = 6.0f;                        //Base speed
        public float alertSpeed = 20.0f;                        //Alert speek for the whole group
        public float chaseSpeed = 50.0f;                        //Chase speed only for the leader

        void Start()
        {
            base.Start();

            gameObject.transform.tag = "Group";

            // The target is moved before the members are listed, so every member follows an
            // already placed target.
            MoveTarget();

            _members = gameObject.GetComponentsInChildren<Member>().ToList();

            foreach (Member m in _members)
            {
                m.target = targetObject.transform;
            }

            // The first child in hierarchy order becomes the leader, which also clears its offset.
            _members[0].SetLeader = true;
        }

        public void UpdateOffset()
        {
             //Update the offset for the new target position
            foreach (Member m in _members)
            {
                m.SetOffset();
            }
        }

        public void ReportMemberAlert(Vector3 position)
        {
            //Keep track of the number of members that require an alert
            _alertCount++;
            
            //Only required when a certain number has been reached
            if (_alertCount > 6)
            {
                //Send an alert to all members
                foreach (Member m in _members)
                {
                    m.SetMemberAlert(position);
                }
            }

            // Only the first report in a window starts the reset timer; the count clears after
            // half a second.
            if (_possibleAlert == false)
            {
                _possibleAlert = true;
                StartCoroutine(DelayToReleaseAlert(0.5f));
            }
        }

        //**********************************************************************************
        //PRIVATE
        //**********************************************************************************

        private IEnumerator DelayToReleaseAlert(float t)
        {
            //Wait for n seconds hoping the filter of 6 members will
            //stop repeated mesages.  When the time is up
            //reset the values
            yield return new WaitForSeconds(t);
            _alertCount = 0;
            _possibleAlert = false;
        }
    }
}
