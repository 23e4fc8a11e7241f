/*
 * Tests drive the school components (Range, Group, Member, Fish, SinusRotator) through a small
 * harness. Each test calls Player.Start first, builds objects directly or with the Scene helpers,
 * then advances time with Player.Step or Scene.Run. The tests check positions, states, speeds and
 * the shapes recorded in Gizmos.drawn. Gizmos.drawn keeps growing across Player.Send calls until
 * it is cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Hierarchy;
using UnityEngine;
using Xunit;
using Range = Hierarchy.Range;

public class SchoolTests
{
    /// <summary>The largest absolute coordinate: how far out of a box centred on zero the point lies.</summary>
    private static float Largest(Vector3 v)
    {
        // Example: (3, -7, 2) gives 7, so a result of 12.5 or less means the point is inside or on
        // a box with a half-size of 12.5.
        return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z)));
    }

    private static void Near(Vector3 expected, Vector3 actual)
    {
        // The check compares the length of the difference, not each component. Both vectors are
        // printed when it fails.
        Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
    }

    [Fact]
    public void RangeMovesTheTargetInsideOrOnItsBoxOrSphereAndDrawsThem()
    {
        Player.Start();
        Range range = new GameObject("Range").AddComponent<Range>();
        range.transform.position = new Vector3(100, 0, 0);
        range.targetObject = new GameObject("Target");
        // Each call moves the target, then measures it from the range at (100, 0, 0), so the
        // bounds below do not depend on where the range sits.
        Func<Vector3> offset = () => { range.MoveTarget(); return range.targetObject.transform.position - range.transform.position; };

        // In the default mode, 20 samples must all lie inside the box with a half-size of 12.5.
        for (int i = 0; i < 20; i++)
        {
            Vector3 inside = offset();
            Assert.True(Largest(inside) <= 12.5f);
        }
        range.randomMode = RandomMode.Shell;
        // Each face mode swaps sides on each call. EastWest gives x = 12.5, -12.5, 12.5, and
        // NorthSouth starts at -12.5. Assert.Equal enumerates the lazy Select, so offset runs
        // three times in order.
        var faces = new (BoxShellMode mode, Func<Vector3, float> axis, float[] sides)[]
        {
            (BoxShellMode.EastWest, v => v.x, new[] { 12.5f, -12.5f, 12.5f }),
            (BoxShellMode.NorthSouth, v => v.z, new[] { -12.5f, 12.5f, -12.5f }),
            (BoxShellMode.TopBottom, v => v.y, new[] { 12.5f, -12.5f, 12.5f }),
        };
        foreach (var face in faces)
        {
            range.shellMode = face.mode;
            Assert.Equal(face.sides, face.sides.Select(s => face.axis(offset())));
        }
        // With AllSides, every sample lies on the box surface, so its largest coordinate is 12.5
        // to three decimals.
        range.shellMode = BoxShellMode.AllSides;
        for (int i = 0; i < 20; i++)
        {
            Vector3 shell = offset();
            Assert.Equal(12.5f, Largest(shell), 3);
        }
        // The random mode is still Shell here, so the sphere puts the target exactly 35 away.
        // Volume mode then keeps it within 35.
        range.rangeShape = RangeShape.Sphere;
        Assert.Equal(35f, offset().magnitude, 3);
        range.randomMode = RandomMode.Volume;
        Assert.True(offset().magnitude <= 35f);

        // Values below the minimum are raised and the rest stay as they are. A vector x of 1
        // becomes 3 while y and z are unchanged. The scalars 2, 3 and 4 give 3, 3 and 4.
        Near(new Vector3(3, 5, 3), range.CheckMinimum(new Vector3(1, 5, 3), 3));
        Assert.Equal(new[] { 3f, 3f, 4f }, new[] { range.CheckMinimum(2f, 3f), range.CheckMinimum(3f, 3f), range.CheckMinimum(4f, 3f) });

        // With showGizmos off, nothing is drawn.
        Player.Send(range, "OnDrawGizmos");
        Assert.Empty(Gizmos.drawn);
        range.showGizmos = true;
        Player.Send(range, "OnDrawGizmos");
        Player.Send(range, "OnDrawGizmosSelected");
        // OnDrawGizmos draws two grey spheres: one of size 35 at the range and one of size 7 at
        // the target. OnDrawGizmosSelected then adds red and magenta spheres.
        Assert.Equal(new[] { ("sphere", new Color(0.6f, 0.6f, 0.6f, 0.4f)), ("sphere", new Color(0.6f, 0.6f, 0.6f, 0.4f)), ("sphere", Color.red), ("sphere", Color.magenta) },
            Gizmos.drawn.Select(d => (d.shape, d.color)));
        Assert.Equal(new[] { range.transform.position, range.targetObject.transform.position }, Gizmos.drawn.Take(2).Select(d => d.center));
        Assert.Equal(new[] { 35f, 7f }, Gizmos.drawn.Take(2).Select(d => d.size.x));
        // Clearing the list makes index 0 the box draw.
        Gizmos.drawn.Clear();
        range.rangeShape = RangeShape.Box;
        Player.Send(range, "OnDrawGizmos");
        // The box is drawn as a cube of size 25, twice the 12.5 bound sampled above.
        Assert.Equal(("cube", 25f), (Gizmos.drawn[0].shape, Gizmos.drawn[0].size.x));
    }

    [Fact]
    public void GroupStartsItsMembersAndAlertsThemAllAfterSevenReportsInHalfASecond()
    {
        Player.Start();
        Group group = Scene.School();
        Member[] members = Enumerable.Range(0, 3).Select(i => Scene.AddFish<Member>(group, new Vector3(i * 10, 50, 0), 1.2f)).ToArray();
        // One short step lets the group and its members initialise.
        Player.Step(0.01f);

        Assert.Equal(7f, group.targetObject.GetComponent<SphereCollider>().radius);
        Vector3 target = group.targetObject.transform.position;
        Assert.True(Largest(target) <= 12.5f);
        Assert.All(members, m => Assert.Same(group.targetObject.transform, m.target));
        // Only the first member is the leader, and its offset from the target is zero.
        Assert.Equal(new[] { true, false, false }, members.Select(m => m.leader));
        Near(Vector3.zero, members[0].targetOffset);

        // Six reports change nothing, and the seventh turns every member away from the alert
        // point. The member at (10, 50, 0) gets (10, 0, 10) normalised, about (0.707, 0, 0.707).
        // The second round passes after 0.6 s, so the report count starts over.
        for (int round = 0; round < 2; round++)
        {
            for (int i = 0; i < 6; i++) group.ReportMemberAlert(new Vector3(0, 50, -10));
            Assert.All(members, m => Near(Vector3.zero, m.choiceDirection));
            group.ReportMemberAlert(new Vector3(0, 50, -10));
            Assert.All(members, m => Near((m.transform.position - new Vector3(0, 50, -10)).normalized, m.choiceDirection));
            foreach (Member m in members) m.choiceDirection = Vector3.zero;
            Scene.Run(0.6f);
        }
    }

    [Fact]
    public void MemberSizesItselfAndTellsWhatLiesAhead()
    {
        Player.Start();
        Group group = Scene.School();
        Member member = Scene.AddFish<Member>(group, Vector3.zero, 1.2f);
        Fish bigger = Scene.AddFish<Fish>(group, new Vector3(0, 100, 0), 2.6f);
        Fish smaller = Scene.AddFish<Fish>(group, new Vector3(0, 200, 0), 0.6f);
        Fish equal = Scene.AddFish<Fish>(group, new Vector3(0, 300, 0), 1.2f);
        GameObject rock = Scene.Rock(new Vector3(0, 400, 0), 1);
        // A tiny step initialises everything, and the target is then moved to (0, 500, 0) so it is
        // not ahead.
        Player.Step(0.0001f);
        group.targetObject.transform.position = new Vector3(0, 500, 0);

        // The scales give (size, rank) pairs: 1.2 gives (2, 10), 2.6 gives (5, 25) and 0.6 gives
        // (1, 5).
        Assert.Equal(new[] { (2, 10), (5, 25), (1, 5), (2, 10) }, new Member[] { member, bigger, smaller, equal }.Select(m => (m.MemberSize, m.MemberRank)));
        Vector3 threat;
        Assert.Equal(MemberState.Normal, member.TestCollision(out threat));
        // Each thing is placed alone straight ahead of the member at the origin, then put back.
        // Only GroupAlert reports a threat, the bigger fish at (0, 0, 4). The smaller fish leaves
        // the state Normal, and the equal fish gives Alert.
        var ahead = new (Transform thing, float distance, MemberState state)[]
        {
            (rock.transform, 2.5f, MemberState.AvoidObstacle),
            (bigger.transform, 4f, MemberState.GroupAlert),
            (smaller.transform, 2f, MemberState.Normal),
            (equal.transform, 3f, MemberState.Alert),
        };
        foreach (var thing in ahead)
        {
            Vector3 away = thing.thing.position;
            thing.thing.position = new Vector3(0, 0, thing.distance);
            Assert.Equal(thing.state, member.TestCollision(out threat));
            Near(thing.state == MemberState.GroupAlert ? new Vector3(0, 0, 4) : Vector3.zero, threat);
            thing.thing.position = away;
        }

        // A target ahead at z = 8 is not a threat, but it does get moved. The leader's offset
        // stays zero, and the other members get nonzero offsets within 15.
        group.targetObject.transform.position = new Vector3(0, 0, 8);
        Assert.Equal(MemberState.Normal, member.TestCollision(out threat));
        Assert.NotEqual(8f, group.targetObject.transform.position.z);
        Near(Vector3.zero, member.targetOffset);
        Assert.All(new Member[] { bigger, smaller, equal }, m => Assert.True(m.targetOffset.magnitude > 0 && Largest(m.targetOffset) <= 15f));

        // While in GroupAlert, SetMemberAlert leaves choiceDirection alone. In Normal it points
        // away from the alert: from the origin with the alert at (0, 0, 5), it gives (0, 0, -1).
        member.currentState = MemberState.GroupAlert;
        member.choiceDirection = new Vector3(1, 0, 0);
        member.SetMemberAlert(new Vector3(0, 0, 5));
        Near(new Vector3(1, 0, 0), member.choiceDirection);
        member.currentState = MemberState.Normal;
        member.SetMemberAlert(new Vector3(0, 0, 5));
        Near(new Vector3(0, 0, -1), member.choiceDirection);
    }

    [Fact]
    public void FishSwimsToTheTargetAndMovesItOn()
    {
        Player.Start();
        Group group = Scene.School();
        Fish fish = Scene.AddFish<Fish>(group, Vector3.zero, 1.2f);
        Player.Step(0.0001f);
        group.targetObject.transform.position = new Vector3(10, 0, 20);

        // The loop stops once the target's z changes, meaning the fish reached it and the target
        // moved. It gives up after 300 frames.
        for (int frame = 0; frame < 300 && group.targetObject.transform.position.z == 20; frame++) Player.Step(1f / 60);
        Assert.NotEqual(20f, group.targetObject.transform.position.z);
        Assert.True(fish.transform.position.x > 2 && fish.transform.position.z > 8);
        Assert.Equal(6f, fish.speed);
    }

    [Fact]
    public void FishTurnsAwayFromAnObstacle()
    {
        Player.Start();
        Group group = Scene.School();
        Fish fish = Scene.AddFish<Fish>(group, Vector3.zero, 1.2f);
        // The rock, with scale 3, sits at z = 6, straight ahead of the fish.
        Scene.Rock(new Vector3(0, 0, 6), 3);
        Player.Step(0.0001f);
        group.targetObject.transform.position = new Vector3(0, 0, 100);

        for (int frame = 0; frame < 60 && fish.currentState != MemberState.AvoidObstacle; frame++) Player.Step(1f / 60);
        Assert.Equal(MemberState.AvoidObstacle, fish.currentState);
        // The dot product falls below 0.5 when the heading has turned more than 60 degrees from
        // +z.
        Assert.True(Vector3.Dot(fish.transform.forward, new Vector3(0, 0, 1)) < 0.5f);
    }

    [Fact]
    public void FishFleesABiggerOrEqualFishThenEasesBackToNormalSpeed()
    {
        Player.Start();
        Group group = Scene.School();
        Fish bigger = Scene.AddFish<Fish>(group, new Vector3(0, 0, 4), 2.6f);
        Fish fish = Scene.AddFish<Fish>(group, Vector3.zero, 1.2f);
        Fish a = Scene.AddFish<Fish>(group, new Vector3(50, 0, -20), 1.2f);
        Fish b = Scene.AddFish<Fish>(group, new Vector3(50, 0, -23), 1.2f);
        a.transform.forward = new Vector3(0, 0, -1);
        Player.Step(0.0001f);
        // After one step, fish a faces +z and fish b faces -z.
        Near(new Vector3(0, 0, 1), a.transform.forward);
        Near(new Vector3(0, 0, -1), b.transform.forward);
        group.targetObject.transform.position = new Vector3(0, 100, 0);
        Player.Step(1f / 60);
        // The bigger fish is ahead at z = 4, so one frame puts the fish in GroupAlert at speed 20.
        // Moving the bigger fish away then removes the threat.
        Assert.Equal((MemberState.GroupAlert, 20f), (fish.currentState, fish.speed));
        bigger.transform.position = new Vector3(0, -500, 0);

        // After 1 s the fish has fled past z = -10, away from where the bigger fish was.
        Scene.Run(1);
        Assert.True(fish.transform.position.z < -10);
        Scene.Run(1.1f);
        Assert.Equal(MemberState.ReturnToNormal, fish.currentState);
        // At 2.1 s the fish is returning to normal, with a speed strictly between 6 and 20. One
        // second later it is Normal at 6.
        Assert.InRange(fish.speed, 6.01f, 19.99f);
        Scene.Run(1);
        Assert.Equal((MemberState.Normal, 6f), (fish.currentState, fish.speed));
    }

    [Fact]
    public void SinusRotatorSwingsTheYawAroundMinusNinety()
    {
        Player.Start();
        SinusRotator rotator = new GameObject("Rotator").AddComponent<SinusRotator>();
        Player.Step(0.1f);
        // After 0.1 s the yaw is sin(0.5) * 20 - 90, about -80.4.
        Near(new Vector3(0, (float)Math.Sin(0.5) * 20 - 90, 0), rotator.transform.localEulerAngles);
        List<float> yaws = new List<float>();
        for (int frame = 0; frame < 120; frame++)
        {
            Player.Step(1f / 60);
            yaws.Add(rotator.transform.localEulerAngles.y);
        }
        // Over two seconds the yaw spans about -110 to -70, a swing of 20 either side of -90.
        Assert.InRange(yaws.Min(), -110.001f, -109f);
        Assert.InRange(yaws.Max(), -71f, -69.999f);
    }
}
