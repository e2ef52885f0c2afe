/*
 * Scene tests run world-side components through simulated time, frames and input, then check what
 * they visibly change: the music mixer crossfade, minimap marks, a button shown by a trigger, and
 * several small animation and attachment helpers. Objects are built with Make and configured
 * before they are passed to Live. Time is then advanced with Run or PlayerLoop.Frame, and the
 * assertions read back positions, mixer parameters, activity flags or light intensity.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class WorldTests : SceneTest
{
    [Fact]
    public void MusicCrossfadesToTheActionTrackWhenSetOrOnSpaceAndBack()
    {
        MusicGenerator music = Make(Vector3.zero, null, typeof(MusicGenerator)).GetComponent<MusicGenerator>();
        // The mixer is reached only through the action group, which is assigned before the object
        // goes live; the assertions read both volume parameters back from this same mixer.
        AudioMixer mixer = new AudioMixer();
        music.action = new AudioMixerGroup { audioMixer = mixer };
        Live(music.gameObject);
        float action, calm;
        Run(12);
        mixer.GetFloat("ActionVolume", out action);
        mixer.GetFloat("NoActionVolume", out calm);
        // With no Set call, after Run(12) the calm track must sit at 0 dB or above and the action
        // track at -80 dB or below.
        Assert.True(calm >= 0 && action <= -80);
        music.Set(1);
        Run(12);
        mixer.GetFloat("ActionVolume", out action);
        mixer.GetFloat("NoActionVolume", out calm);
        // After Set(1) the roles swap, but the check on the calm track is looser: it only has to
        // fall below -10 dB.
        Assert.True(action >= 0 && calm < -10);
        // Space is the way back: only NoActionVolume is checked, and it must return to 0 dB or
        // above.
        Input.Press(KeyCode.Space);
        Run(12);
        mixer.GetFloat("NoActionVolume", out calm);
        Assert.True(calm >= 0);
    }

    [Fact]
    public void MarkedObjectTakesAFreeMapMarkThatFollowsItUntilItIsFreed()
    {
        MiniMapMark taken = Live(Make(Vector3.zero, null, typeof(MiniMapMark))).GetComponent<MiniMapMark>();
        // Giving this mark a target makes it occupied, so the marked object below must skip it.
        taken.target = taken.transform;
        MiniMapMark free = Live(Make(new Vector3(0, 50, 0), null, typeof(MiniMapMark))).GetComponent<MiniMapMark>();
        IndicateObjOnMap marked = Live(Make(new Vector3(5, 0, 7), null, typeof(IndicateObjOnMap))).GetComponent<IndicateObjOnMap>();
        // The free mark is claimed as soon as the marked object goes live, before any time passes.
        Assert.Equal(free, marked.Mark);
        marked.transform.position = new Vector3(-3, 2, 4);
        Run(0.1f);
        // The mark copies x and z from (-3, 2, 4) but keeps its own height of 50.
        Assert.Equal(new Vector3(-3, 50, 4), free.transform.position);
        marked.enabled = false;
        // Disabling the marked object releases the mark at once, with no Run step in between.
        Assert.Null(free.target);
    }

    [Fact]
    public void TriggerShowsTheButtonOnlyWhileThePlayerIsInside()
    {
        GameObject button = Live(Make(Vector3.zero, null));
        ShowButtonByTrigger zone = Make(new Vector3(0, 1, 5), null, typeof(Collider), typeof(ShowButtonByTrigger)).GetComponent<ShowButtonByTrigger>();
        zone.GetComponent<Collider>().isTrigger = true;
        zone.button = button.transform;
        Live(zone.gameObject);
        CharParameters player = Player(new Vector3(0, 1, 0));
        Live(player.gameObject);
        // A non-player character stands at the zone's centre, and the button stays hidden, so only
        // the player counts.
        GameObject walker = Live(Character(new Vector3(0, 1, 5)));
        Run(0.1f);
        Assert.False(button.activeSelf);
        player.transform.position = zone.transform.position;
        Run(0.1f);
        Assert.True(button.activeSelf);
        walker.transform.position = Vector3.zero;
        player.transform.position = new Vector3(0, 1, 0);
        Run(0.1f);
        Assert.False(button.activeSelf);
    }

    [Fact]
    public void HelpersBobFlickerBendTheSpinePinThePoseAndAttachToTheHand()
    {
        GameObject arrow = Make(Vector3.zero, null, typeof(ArrowAnimation));
        Transform tip = Make(new Vector3(0, 2, 0), arrow.transform).transform;
        arrow.GetComponent<ArrowAnimation>().speedVertical = 4;
        arrow.GetComponent<ArrowAnimation>().distanceVertical = 1;
        Light lamp = Make(Vector3.zero, null, typeof(Light)).GetComponent<Light>();
        lamp.intensity = 2;
        Live(lamp.gameObject).AddComponent<LightFlicker>();
        Live(arrow);
        GameObject shooter = Character(new Vector3(0, 1, 0), null, typeof(RagdollHelper), typeof(AttackControllAI));
        Transform spine = Make(Vector3.zero, shooter.transform, typeof(SpineRotate)).transform;
        GameObject fallen = Character(new Vector3(5, 1, 0), null, typeof(RagdollHelper));
        Transform fallenSpine = Make(Vector3.zero, fallen.transform, typeof(SpineRotate)).transform;
        fallen.GetComponent<RagdollHelper>().ragdolled = true;
        fallen.GetComponent<Animator>().SetBool("MachineGunMode", true);
        Transform pinned = Make(new Vector3(1, 2, 3), shooter.transform, typeof(ForcedSetLocalPosition)).transform;
        Transform hand = Live(Make(new Vector3(5, 5, 5), null)).transform;
        ItemInHand item = Make(Vector3.zero, null, typeof(ItemInHand)).GetComponent<ItemInHand>();
        item.parentTransform = hand;
        Live(item.gameObject);
        Live(shooter);
        Live(fallen);
        PlayerLoop.Frame();
        Assert.Equal(0.94f, spine.forward.y, 2);
        // The ragdolled character's spine stays unrotated even with MachineGunMode set.
        Assert.Equal(Vector3.forward, fallenSpine.forward);
        pinned.localPosition = Vector3.zero;
        // One frame is enough to reparent the item to the hand and snap it to the hand's position.
        Assert.Equal(hand, item.transform.parent);
        Assert.Equal(hand.position, item.transform.position);
        float low = 9, high = -9, dim = 9, bright = -9;
        for (int i = 0; i < 100; i++)
        {
            PlayerLoop.Frame();
            low = Mathf.Min(low, tip.localPosition.y);
            high = Mathf.Max(high, tip.localPosition.y);
            dim = Mathf.Min(dim, lamp.intensity);
            bright = Mathf.Max(bright, lamp.intensity);
        }
        // The tip starts at local height 2 and, with distanceVertical 1, must reach both 1 and 3
        // within 100 frames.
        Assert.Equal(1, low, 3);
        Assert.Equal(3, high, 3);
        // Starting from intensity 2, the flicker must dip to between 1.5 and 1.9 and peak no
        // higher than 2.
        Assert.InRange(dim, 1.5f, 1.9f);
        Assert.InRange(bright, 1.6f, 2);
        Assert.Equal(new Vector3(1, 2, 3), pinned.localPosition);
        Assert.Equal(0.94f, spine.forward.y, 2);
    }
}
