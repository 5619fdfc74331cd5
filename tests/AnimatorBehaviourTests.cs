using UnityEngine;
using Xunit;

// The animator state behaviours, called as the Animator calls them on entering, moving through and leaving a state.
public class AnimatorBehaviourTests
{
    static AnimatorStateInfo At(Animator animator, float normalizedTime)
    {
        animator.Play("state", 0, normalizedTime);
        return animator.GetCurrentAnimatorStateInfo(0);
    }

    static Transform Node(Transform parent, string path)
    {
        foreach (var name in path.Split('/'))
        {
            var t = parent.Find(name) ?? new GameObject(name).transform;
            t.SetParent(parent);
            parent = t;
        }
        return parent;
    }

    // A call member as TalkSceneController reads it, the controller found by its name.
    static TalkMember Member()
    {
        Module.Start();
        new GameObject("TalkSceneController").AddComponent<TalkSceneController>();
        var member = (GameObject)Object.Instantiate(AvatarClothesInit.getBoyBody());
        member.SetActive(true);
        return member.GetComponent<TalkMember>();
    }

    // Walking states keep isWalking set while they play, also from one walk state into another (whose enter
    // comes before the old one's exit).
    [Fact]
    public void WalkStateSetsIsWalkingOnEnterAndClearsItOnExit()
    {
        var animator = new GameObject("m").AddComponent<Animator>();
        var walk = new WalkBehaviour();
        var walkOn = new WalkBehaviour();

        var left = At(animator, 0);
        walk.OnStateEnter(animator, left, 0);
        Assert.True(animator.GetBool("isWalking"));
        animator.Play("walk_on");
        walkOn.OnStateEnter(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
        walk.OnStateExit(animator, left, 0);
        Assert.True(animator.GetBool("isWalking"));
        left = animator.GetCurrentAnimatorStateInfo(0);
        animator.Play("stand");
        walkOn.OnStateExit(animator, left, 0);
        Assert.False(animator.GetBool("isWalking"));
    }

    // With one talk animation past the first, the talk sequence repeats it (and does not hang looking for another).
    [Fact]
    public void TalkSequenceWithOneTalkAnimationRepeatsIt()
    {
        Module.Start();
        var none = new string[0];
        Screens.Add<SWAnimationConfig>("SWAnimationConfig", null, c =>
        {
            c.defaultAnimations = c.headAdaptAnimations = c.mutexAnimations = c.handsAnimations = c.sayAnimations = none;
            c.talkAnimations = new[] { "talk0", "talk1" };
        });
        SWAnimationConfig.GetInstance();

        var sequence = System.Threading.Tasks.Task.Run(() => SWAnimationConfig.GetTalkSequence());

        Assert.True(sequence.Wait(5000));
        Assert.Equal("talk1", sequence.Result[4]);
    }

    // A stand idle goes back to IdleIndex 0 only near the end of its clip.
    [Theory]
    [InlineData(0.5f, 2)]
    [InlineData(0.95f, 0)]
    public void StandStateResetsIdleIndexNearTheEndOfTheClip(float time, int idleIndex)
    {
        var animator = new GameObject("m").AddComponent<Animator>();
        animator.SetInteger("IdleIndex", 2);

        new StandBehaviour().OnStateMove(animator, At(animator, time), 0);

        Assert.Equal(idleIndex, animator.GetInteger("IdleIndex"));
    }

    // StayCount is cleared once the state has played that many loops.
    [Theory]
    [InlineData(2.5f, 3)]
    [InlineData(3f, 0)]
    public void StayCountIsClearedAfterThatManyLoops(float time, int stayCount)
    {
        var animator = new GameObject("m").AddComponent<Animator>();
        animator.SetInteger("StayCount", 3);

        new StayCountBehaviour().OnStateMove(animator, At(animator, time), 0);

        Assert.Equal(stayCount, animator.GetInteger("StayCount"));
    }

    // The rose prop shows only while the rose state plays.
    [Fact]
    public void RoseStateShowsTheRoseOnEnterAndHidesItOnExit()
    {
        var animator = new GameObject("m").AddComponent<Animator>();
        var rose = Node(animator.transform, "All_Meshes/Things/rose").gameObject;
        rose.SetActive(false);
        var behaviour = new RoseAnimationBehaviour();

        behaviour.OnStateEnter(animator, At(animator, 0), 0);
        Assert.True(rose.activeSelf);
        behaviour.OnStateExit(animator, At(animator, 1), 0);
        Assert.False(rose.activeSelf);
    }

    // A mutex animation of a member locks the call screen's layout.
    [Fact]
    public void MutexStateEnterMarksTheCallScreenPlayingAMutexAnimation()
    {
        var member = Member();

        new MutexAnimationBehaviour().OnStateEnter(member.GetComponent<Animator>(), At(member.GetComponent<Animator>(), 0), 0);

        Assert.True(TalkSceneController.GetInstance().IsPlayingMutexAnimation());
    }

    // Back in the default state, the emotion props shown are hidden again.
    [Fact]
    public void DefaultStateEnterHidesTheEmotionProps()
    {
        var member = Member();
        var rose = Node(member.transform, "All_Meshes/Things/rose").gameObject;
        var kiss = Node(member.transform, "ParticleSystems/Emoji_Kiss").gameObject;

        new DefaultAnimationBehaviour().OnStateEnter(member.GetComponent<Animator>(), At(member.GetComponent<Animator>(), 0), 0);

        Assert.False(rose.activeSelf);
        Assert.False(kiss.activeSelf);
        Assert.Same(member.transform, kiss.transform.parent);
    }
}
