/*
 * Animated store menu that keeps two groups of child transforms, the switchers and the bunches,
 * moving with the menu's animation root while it animates. Each child's starting y is stored on
 * Start. During a tween, switchers are offset by the root's y and bunches by its negation. When an
 * opening animation completes, both groups return to their stored y. Opening resets the store's
 * draggable camera and turns interaction off, and interaction comes back after the open animation
 * only when the scroller is on page 1 or 2.
 */
using System;
using UnityEngine;

public class StoreMenu : SDAnimatedMenu
{
    [SerializeField]
    private Transform[] switchersTr;
    [SerializeField]
    private Transform[] bunchesTr;
    private float[] switchersInitialPos_y;
    private float[] bunchesInitialPos_y;
    [SerializeField]
    private GameMenu gameMenu;
    protected override void Awake()
    {
        base.Awake();
        // The arrays are sized here and filled in Start. Their indexes match the serialized
        // transform arrays, so each stored y belongs to the transform at the same index.
        switchersInitialPos_y = new float[switchersTr.Length];
        bunchesInitialPos_y = new float[bunchesTr.Length];
    }

    void Start()
    {
        for (int i = 0; i < switchersInitialPos_y.Length; i++)
        {
            switchersInitialPos_y[i] = switchersTr[i].localPosition.y;
        }
        for (int i = 0; i < bunchesInitialPos_y.Length; i++)
        {
            bunchesInitialPos_y[i] = bunchesTr[i].localPosition.y;
        }
        EstablishAnimatedPositions(switchersTr, true);
        EstablishAnimatedPositions(bunchesTr, true);
    }

    void Update()
    {
        if (m_tweener.enabled)
        {
            EstablishAnimatedPositions(switchersTr, true);
            EstablishAnimatedPositions(bunchesTr, true);
        }
    }
    public override void Open(Action action, bool withAnimation)
    {
        base.Open(action, withAnimation);
        gameMenu.ResetDraggableCameraValues(gameMenu.store_draggableCamera);
        //interation OFF
        gameMenu.storeHorizontalScroller.store_interactionObject.SetActiveRecursively(false);
    }

    public override void Close(Action action, bool withAnimation)
    {
        base.Close(action, withAnimation);
        if (withAnimation)
        {
            gameMenu.ResetDraggableCameraValues(gameMenu.store_draggableCamera);
        }
    }

    private void EstablishAnimatedPositions(Transform[] animatedTr, bool accordingAnimationRoot)
    {
        for (int i = 0; i < animatedTr.Length; i++)
        {
            // Inactive children are skipped and keep whatever y they have.
            if (animatedTr[i].gameObject.active)
            {
                if (accordingAnimationRoot)
                {
                    // The array is identified by reference, so only this class's two serialized
                    // arrays are moved. Any other array passed in is left unchanged.
                    if (animatedTr == switchersTr)
                    {
                        animatedTr[i].localPosition = new Vector3(animatedTr[i].localPosition.x, switchersInitialPos_y[i] + animationRootTr.localPosition.y, animatedTr[i].localPosition.z);
                    }
                    else if (animatedTr == bunchesTr)
                    {
                        // Bunches move against the root. With a stored y of 10 and a root y of 30,
                        // a switcher goes to 40 and a bunch goes to -20.
                        animatedTr[i].localPosition = new Vector3(animatedTr[i].localPosition.x, bunchesInitialPos_y[i] - animationRootTr.localPosition.y, animatedTr[i].localPosition.z);
                    }
                }
                else
                {
                    if (animatedTr == switchersTr)
                    {
                        animatedTr[i].localPosition = new Vector3(animatedTr[i].localPosition.x, switchersInitialPos_y[i], animatedTr[i].localPosition.z);
                    }
                    else if (animatedTr == bunchesTr)
                    {
                        animatedTr[i].localPosition = new Vector3(animatedTr[i].localPosition.x, bunchesInitialPos_y[i], animatedTr[i].localPosition.z);
                    }
                }

            }
        }
    }

    protected override void OnMenuAnimationComplete()
    {
        base.OnMenuAnimationComplete();
        if (openState)
        {
            EstablishAnimatedPositions(switchersTr, false);
            EstablishAnimatedPositions(bunchesTr, false);
            var curPage = gameMenu.storeHorizontalScroller.DetermineCurrentPage();
            if (curPage == 1 || curPage == 2)
            {
                //interation ON
                gameMenu.storeHorizontalScroller.store_interactionObject.SetActiveRecursively(true);
            }                 
        }
    }

}
