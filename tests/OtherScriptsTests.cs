// The other scripts (NPC, dialogue, cursor, despawn timer, sort layer, sprite animator, 3D ship, camera clamp).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class OtherScriptsTests
{
    /// <summary>
    /// Samples 400 frames and counts the frames the NPC walks with its animation playing and the
    /// frames it stands still with the animation stopped. It must stay within 500 of its patrol
    /// point throughout.
    /// </summary>
    [Fact]
    public void NpcPatrolsAroundItsPostWalkingTheWayItsAnimationFaces()
    {
        Game.Singleplayer("8");   // galaxy 8: the first planet is square 5, with the NPC building
        var npc = Game.One<NPCScript>().transform;
        var anim = Host.Find("NPCAnimation").GetComponent<SpriteAnimator>();
        var post = npc.GetComponent<NPCScript>().PatrolPoint.transform;
        int walked = 0, stood = 0;
        for (int i = 0; i < 400; i++)
        {
            var p = npc.position;
            Host.Frame();
            // A walking frame is one where the NPC moves more than 1 along its right axis scaled
            // by minus the animator's x scale. With a scale of -1, movement toward +right counts,
            // so the sprite's flip must match the direction it walks.
            if (anim.IsPlay && Vector3.Dot(npc.position - p, npc.right) * -anim.transform.localScale.x > 1) walked++;
            // A standing frame has the animation stopped and movement under 0.1.
            if (!anim.IsPlay && (npc.position - p).magnitude < 0.1f) stood++;
            Assert.True((npc.position - post.position).magnitude < 500, "stays around its post");
        }
        // Needing more than 30 frames of each shows that the NPC switches between walking and
        // standing.
        Assert.True(walked > 30 && stood > 30, $"walked {walked} and stood {stood} frames");
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NpcFarFromItsPostWalksBack_OneThePlanetCutsOffIsPutBackWhenItsResetTimerRunsOut()
    {
        Game.Singleplayer("8");
        var npc = Game.One<NPCScript>();
        var post = npc.PatrolPoint.transform;
        // Straight-line distance from the NPC to its patrol point, checked again after each run of
        // frames.
        float Far() => (npc.transform.position - post.position).magnitude;
        npc.transform.position = post.position + post.right * 800;   // beside it: its gravity turns it away from the post's up
        // Within 420 frames the NPC has to walk from 800 away to within 150 of its post.
        Host.Frames(420);
        Assert.True(Far() < 150, "walked back toward its post: " + Far());
        npc.transform.position = -post.position;   // across the planet, which it cannot walk through
        // The 590 frames fall short of the reset timer, so the NPC is still far away. The 15
        // frames after them pass the timer, and the NPC is put back within 50 of its post.
        Host.Frames(590);
        Assert.True(Far() > 500, "still away before 10 s: " + Far());
        Host.Frames(15);
        Assert.True(Far() < 50, "back at its post: " + Far());
    }

    [Fact]
    public void DialogueAlternatesSpeakersAndEAdvancesToTheEnd()
    {
        Game.Singleplayer();
        // The dialogue opens on its own at the start, with the captain's first line.
        Assert.Equal(("We have landed.", "Captain: "), Line());
        Assert.Equal(("Captain", "Robot"), (Game.Text("Image1NameText"), Game.Text("Image2NameText")));
        // The image of whoever is not speaking is covered, so the covers swap each time the
        // speaker changes.
        Assert.True(!Host.Find("Image1Cover").activeSelf && Host.Find("Image2Cover").activeSelf, "the listener is covered");
        Game.Key(KeyCode.E, 2);
        Assert.Equal(("Then let us look around.", "Robot: "), Line());
        Assert.True(Host.Find("Image1Cover").activeSelf && !Host.Find("Image2Cover").activeSelf, "covers swap");
        Game.Key(KeyCode.E, 2);
        Assert.Equal(("Watch out for the locals.", "Captain: "), Line());
        // A single E press on the last line closes the dialogue background.
        Game.Key(KeyCode.E);
        Assert.False(Host.Find("DialougeBackground").activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DialogueTestLinesLoadOnlyOnceTheTextIsFinished()
    {
        Game.Singleplayer();
        // Alpha4 pressed while a dialogue is still showing only logs a refusal, and the current
        // line stays.
        Game.Key(KeyCode.Alpha4, 2);
        Assert.Contains("Tried to set dialouge object, dialouge already displaying", Host.Log);
        Assert.Equal(("We have landed.", "Captain: "), Line());
        // Three E presses run through the three opening lines, after which Alpha4 loads the test
        // lines.
        for (int i = 0; i < 3; i++) Game.Key(KeyCode.E, 2);
        Game.Key(KeyCode.Alpha4, 2);
        Assert.True(Host.Find("DialougeBackground").activeSelf);
        Assert.Equal(("StrTest1", "Captain: "), Line());
        Game.Key(KeyCode.E, 2);
        Assert.Equal(("StrTest2", "Robot: "), Line());
    }

    [Fact]
    public void CustomCursorFollowsTheMouseWithTheSystemCursorHidden()
    {
        Game.Singleplayer();
        Host.MousePosition = new Vector3(500, 300, 0);
        Host.Frame();
        // The cursor image sits at the mouse offset by (+20, -20) with depth 9.5, so (500, 300)
        // becomes (520, 280, 9.5).
        Assert.Equal(new Vector3(520, 280, 9.5f), Host.Find("Cursor").transform.position);
        Assert.False(Cursor.visible);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ExplosionIsRemovedWhenItsDespawnTimeIsUp()
    {
        Game.Singleplayer("11");   // a mage planet: a far mage teleports beside the player out of his ship, with an explosion
        // Holding Vertical at -1 for 30 frames flies the ship down to the surface, which brings
        // the mage.
        Game.Axis("Vertical", -1, 30);
        GameObject boom = null;
        // Waits at most 400 frames for the explosion clone to appear.
        for (int i = 0; i < 400 && boom == null; i++)
        {
            Host.Frame();
            boom = Host.Find("Explosion(Clone)");
        }
        Assert.NotNull(boom);
        Host.Frames(115);
        // A UnityEngine.Object converts to false once it is destroyed, so these checks track
        // whether the explosion still exists.
        Assert.True(boom, "still shown before 2 s");
        Host.Frames(10);
        Assert.False(boom, "removed after 2 s");
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SortLayerSetsOrdersAndScrollsTheShipTextureRoundAndRound()
    {
        Game.Singleplayer();
        Assert.Equal(5, Host.Find("WalkStickMan").GetComponent<Renderer>().sortingOrder);
        var ship = Host.Find("Spaceship").GetComponent<Renderer>();
        Assert.Equal(2, ship.sortingOrder);
        // The offset rises by 0.25 over 30 frames. After 150 frames it would be x + 1.25, so
        // reading x + 0.25 again means the offset wrapped back by a whole unit.
        float x = ship.material.mainTextureOffset.x;
        Host.Frames(30);
        Assert.Equal(x + 0.25f, ship.material.mainTextureOffset.x, 3);
        Host.Frames(120);
        Assert.Equal(x + 0.25f, ship.material.mainTextureOffset.x, 1);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SpriteAnimatorLoopsItsFramesAndTheSwingHidesAtItsEnd()
    {
        Game.Singleplayer();
        var cloud = Host.All<SimpleReference>().First().TheReferenceGameobject.GetComponent<SpriteRenderer>();
        Host.Frames(10);
        // Records the cloud's sprite on each of 40 frames.
        var seen = Enumerable.Range(0, 40).Select(_ => { Host.Frame(); return cloud.sprite; }).ToList();
        // Exactly three distinct sprites appear.
        Assert.Equal(3, seen.Distinct().Count());
        // The first sprite comes back after the others have shown, so the frames loop.
        Assert.Contains(seen[0], seen.SkipWhile(s => s == seen[0]).SkipWhile(s => s != seen[0]));
        // A mouse press starts the swing, and the Whoosh object must hide again within 20 frames.
        Host.PressMouse(0);
        Host.Frame();
        var whoosh = Host.Find("WhooshAnimation");
        Assert.True(whoosh.activeSelf);
        Host.Frames(20);
        Assert.False(whoosh.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CloudsDriftAroundThePlanetAndHideOnSquares7To9()
    {
        Game.Singleplayer();
        var cloud = Host.All<SimpleReference>().First().TheReferenceGameobject.GetComponent<SpriteAnimator>();
        Host.Frame();
        var p = cloud.transform.position;
        Host.Frames(60);
        // The cloud's distance from the world origin stays the same to one decimal, so it moves on
        // a circle around the origin.
        Assert.Equal(p.magnitude, cloud.transform.position.magnitude, 1);
        // The straight-line distance covered in 60 frames matches the absolute cloud speed within
        // 0.5.
        Assert.Equal(Math.Abs(cloud.cloudspeed), (cloud.transform.position - p).magnitude, 0.5);
        Game.Singleplayer("5");   // the first planet is square 8
        Assert.All(Host.All<SimpleReference>(), c => Assert.False(c.TheReferenceGameobject.activeSelf));
    }

    [Fact]
    public void ShipFliesByTheAxesAndOSetsTheOrbitSpeed()
    {
        var ship = ToGalaxy();
        var (t, rb, look) = (ship.transform, ship.GetComponent<Rigidbody>(), ship.GetComponent<Lookat>());
        var (forward, up) = (t.forward, t.up);
        // Mouse X at 0.6 for one frame turns the ship's forward by 10 degrees.
        Host.SetAxis("Mouse X", 0.6f);
        Host.Frames(1);
        Host.SetAxis("Mouse X", 0);
        Host.Frames(1);
        Assert.Equal(10, Angle(forward, t.forward), 1);
        Host.Press(KeyCode.Space);
        Host.Frames(2);
        // Space held for 2 frames adds 400 * FrameStep along the starting up. With a FrameStep of
        // 0.02, that is 8.
        Assert.Equal(400 * Host.FrameStep, Vector3.Dot(rb.velocity, up), 0.01);
        Host.Press(KeyCode.O);
        Host.Frames(1);
        // Circular-orbit speed sqrt(G * M / r), using the strongest planet's mass and distance as
        // Lookat records them.
        float orbit = Mathf.Sqrt(look.gravitational_constant * look.strongestplanet.GetComponent<Rigidbody>().mass / look.distancetostrongestplanet);
        Assert.Equal(orbit, Vector3.Dot(rb.velocity, t.forward), 3);   // the planet's pull is along -up
        Host.SetAxis("Vertical", 1);
        Host.Frames(10);
        Host.SetAxis("Vertical", 0);
        Host.Frame();
        // Ten frames of thrust add 10 * 1000 * FrameStep², which is 4 for a FrameStep of 0.02, on
        // top of the orbit speed.
        Assert.Equal(orbit + 10 * 1000 * Host.FrameStep * Host.FrameStep, Vector3.Dot(rb.velocity, t.forward), 1);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LookatKeepsTheShipsUpAwayFromTheNearestPlanetAsItFliesPast()
    {
        var ship = ToGalaxy();
        var look = ship.GetComponent<Lookat>();
        var pull = look.strongestplanet.transform.position - ship.transform.position;
        // Right after arrival, the ship's velocity points at the strongest planet.
        Assert.Equal(1, Vector3.Dot(ship.GetComponent<Rigidbody>().velocity.normalized, pull.normalized), 3);
        Assert.Equal(20, look.strongestplanet.transform.position.x);
        Host.SetAxis("Horizontal", 1);
        Host.Frames(60);
        Host.SetAxis("Horizontal", 0);
        Host.Frames(1);
        var planet = look.strongestplanet.transform.position;
        // Flying sideways for 60 frames changes the strongest planet from the one at x 20 to the
        // one at x 30.
        Assert.Equal(30, planet.x);
        // The ship's up then points straight away from the new planet.
        Assert.Equal(1, Vector3.Dot(ship.transform.up, (ship.transform.position - planet).normalized), 3);
    }

    [Fact]
    public void ShipCameraPitchesWithMouseYAndTheClampTurnsBackAt90Degrees()
    {
        var ship = ToGalaxy();
        var cam = Host.Find("ShipCamera").transform;
        // Pitch is 90 minus the angle between the camera's forward and the ship's up, so a camera
        // level with the ship reads 0.
        float Pitch() => 90 - Angle(cam.forward, ship.transform.up);
        Game.Axis("Mouse Y", 0.1f, 30);   // movescript pitches the camera 50 degrees, the clamp 10
        // The 60 degrees are the 50 from movescript plus 10 from the clamp.
        Assert.Equal(60, Pitch(), 0);
        Game.Axis("Mouse Y", -0.1f, 30);
        Assert.Equal(0, Pitch(), 0);
        Game.Axis("Mouse Y", 1, 30);      // movescript 500 degrees; the clamp turns back at 90, at 92.7
        Game.Axis("Mouse Y", -1, 30);     // movescript back to 0; the clamp turns back 0.3 a frame until under 90
        Assert.Equal(16.7, Pitch(), 0);
        Assert.Empty(Host.Errors);
    }

    /// From the start: flies the 2D ship out past radius 4000, into the galaxy view with the 3D ship.
    static movescript ToGalaxy()
    {
        Game.Singleplayer();
        Game.FlyOut();
        Host.Frames(5);
        return Game.One<movescript>();
    }

    /// <summary>
    /// Clamping the dot product keeps rounding from pushing it past ±1, where Acos would return
    /// NaN. The result is in degrees, so perpendicular vectors give 90.
    /// </summary>
    static float Angle(Vector3 a, Vector3 b) => (float)(Math.Acos(Math.Clamp(Vector3.Dot(a.normalized, b.normalized), -1, 1)) * 180 / Math.PI);

    /// <summary>
    /// Returns the shown dialogue line paired with its speaker prefix.
    /// </summary>
    static (string, string) Line() => (Game.Text("DialougeText"), Game.Text("DialougeSpeakerText"));
}
