/*
 * Describes the whole level as an endless sequence of track pieces, yielded in the order they are
 * laid down. The items are spawner objects, tutorial begin and end sections, and nested sequences.
 * An opening runs first: the tutorial for players who have not seen it, or a short random start
 * for those who have. After that the loop repeats a static section, a moving section and a
 * separator row forever. Because the sequence never ends, the caller has to pull items as the
 * level advances rather than all at once.
 */
using System.Collections;
using UnityEngine;

public class SpawnerGenerator {
  public IEnumerator Generate() {
    // Platform z spacing is refreshed here before the opening, and again after each separator in
    // the loop.
    LevelSettings.Instance.UpdatePlatformZDistance();
    yield return GenerateInitialSectionAndTutorial();
    int iteration = 0;
    while (true) {
      yield return new StaticSectionSpawner(80);
      yield return new MovingSectionSpawner(80);
      yield return SpawnSeparator(iteration);
      LevelSettings.Instance.UpdatePlatformZDistance();
      iteration++;
    }
  }

  /// <summary>
  /// Everyone gets the same lead-in: 6 units of empty lilypads widening from x = 0 to ±0.4, then 2
  /// units of stones in the centre.
  /// </summary>
  public IEnumerator GenerateInitialSectionAndTutorial() {
    yield return new RandomizedTrackSpawner(6, SpecificPlatformSpawner.lilypadSpawnerEmpty, 0, 0.2f);
    yield return new RandomizedTrackSpawner(2, SpecificPlatformSpawner.StoneSpawnerEmpty, 0, 0);
    // TutorialSeen only chooses between the tutorial and the quick start. Inside the tutorial each
    // of the three sections is checked on its own, so a player who completed Movement goes
    // straight to the unfinished Powerup and Boost parts.
    if (!TutorialState.TutorialSeen) {
      yield return new RandomizedTrackSpawner(2, SpecificPlatformSpawner.lilypadSpawnerEmpty, 0.1f, 0.1f);
      if (!TutorialController.Instance.IsSectionCompleted(TutorialController.Section.Movement)) {
        yield return TutorialController.Instance.CreateBeginSection(TutorialController.Section.Movement);
        // The movement drill runs straight and drifts to x = -0.8 of the range. It holds there,
        // crosses to +0.8, holds again, and returns to the centre.
        yield return new LinearTrackSpawner(6, new OneWithSidekickPlatformSpawner(
                SpecificPlatformSpawner.lilypadSpawnerEmpty, SpecificPlatformSpawner.lilypadSpawnerEmpty, 1, false), 0, 0);
        yield return new LinearTrackSpawner(6, new OneWithSidekickPlatformSpawner(SpecificPlatformSpawner.lilypadSpawnerEmpty,
                SpecificPlatformSpawner.lilypadSpawnerEmpty, 1, false), 0, -0.8f);
        yield return new LinearTrackSpawner(6, new OneWithSidekickPlatformSpawner(SpecificPlatformSpawner.lilypadSpawnerEmpty,
                SpecificPlatformSpawner.lilypadSpawnerEmpty, 0.75f, false), -0.8f, -0.8f);
        yield return new LinearTrackSpawner(10,
          new OneWithSidekickPlatformSpawner(SpecificPlatformSpawner.lilypadSpawnerEmpty, SpecificPlatformSpawner.lilypadSpawnerEmpty, 0.5f,
                false), -0.8f, 0.8f);
        yield return new LinearTrackSpawner(4, SpecificPlatformSpawner.lilypadSpawnerEmpty, 0.8f, 0.8f);
        yield return new LinearTrackSpawner(6, SpecificPlatformSpawner.lilypadSpawnerEmpty, 0.8f, 0);
        yield return TutorialController.Instance.CreateEndSection(TutorialController.Section.Movement);
      }
      if (!TutorialController.Instance.IsSectionCompleted(TutorialController.Section.Powerup)) {
        yield return TutorialController.Instance.CreateBeginSection(TutorialController.Section.Powerup);
        yield return new LinearTrackSpawner(6, SpecificPlatformSpawner.lilypadSpawnerEmpty, 0, 0);
        yield return new LinearTrackSpawner(2, SpecificPlatformSpawner.lilypadSpawnerSearose, 0, 0);
        yield return new LinearTrackSpawner(6, SpecificPlatformSpawner.emptySpawner, 0, 0);
        yield return new RandomizedTrackSpawner(10, new OneWithSidekickPlatformSpawner(
                SpecificPlatformSpawner.lilypadSpawnerEmpty, SpecificPlatformSpawner.lilypadSpawnerEmpty, 1, false), 0.9f, 0.3f);
        yield return new RandomizedTrackSpawner(6, SpecificPlatformSpawner.lilypadSpawnerEmpty, 0.3f, 0);
        yield return TutorialController.Instance.CreateEndSection(TutorialController.Section.Powerup);
      }

      if (!TutorialController.Instance.IsSectionCompleted(TutorialController.Section.Boost)) {
        // Unlike the other two sections, Boost lays its lead-in of 22 units of coin lilypads
        // before its begin section, followed by a 16-unit run of Empty-type platforms.
        yield return new LinearTrackSpawner(2, SpecificPlatformSpawner.lilypadSpawnerEmpty, 0, 0);
        yield return new LinearTrackSpawner(22, SpecificPlatformSpawner.lilypadSpawnerCoin, 0, 0);
        yield return TutorialController.Instance.CreateBeginSection(TutorialController.Section.Boost);
        yield return new LinearTrackSpawner(4, SpecificPlatformSpawner.lilypadSpawnerEmpty, 0, 0);
        yield return new LinearTrackSpawner(16, SpecificPlatformSpawner.emptySpawner, 0, 0);
        yield return new RandomizedTrackSpawner(10, new OneWithSidekickPlatformSpawner(
                SpecificPlatformSpawner.lilypadSpawnerEmpty, SpecificPlatformSpawner.lilypadSpawnerEmpty, 1, true), 0.9f, 0.3f);
        yield return new RandomizedTrackSpawner(4, SpecificPlatformSpawner.lilypadSpawnerEmpty, 0.3f, 0);
        yield return TutorialController.Instance.CreateEndSection(TutorialController.Section.Boost);
      }
    }
    else {
      // Returning players instead get 3 units of lilypads fanning out to ±1.6, then 6 more with
      // sidekicks as the range reaches ±1.8.
      yield return new RandomizedTrackSpawner(3, CommonPlatformSpawner.lilypadSpawner, 0, 0.8f);
      yield return new RandomizedTrackSpawner(6, new OneWithSidekickPlatformSpawner(CommonPlatformSpawner.lilypadSpawner,
              CommonPlatformSpawner.lilypadSpawner05C, 0.66f, true), 0.8f, 0.9f);
    }
  }

  IEnumerator SpawnSeparator(int iteration) {
    // The nine cases repeat with iteration, so iteration 10 gives a stone row. Lilypad rows fall
    // on 0, 2, 5 and 8, stone on 1, bubble on 3 and 7, and the 1C variants on 4 and 6. All use
    // density 0.85, which HorizontalLineSpawner turns into three platforms.
    switch (iteration % 9) {
      case 0:
        yield return new HorizontalLineSpawner(CommonPlatformSpawner.lilypadSpawner, 0.85f);
        break;
      case 1:
        yield return new HorizontalLineSpawner(CommonPlatformSpawner.stoneSpawner, 0.85f);
        break;
      case 2:
        yield return new HorizontalLineSpawner(CommonPlatformSpawner.lilypadSpawner, 0.85f);
        break;
      case 3:
        yield return new HorizontalLineSpawner(CommonPlatformSpawner.bubbleSpawner, 0.85f);
        break;
      case 4:
        yield return new HorizontalLineSpawner(CommonPlatformSpawner.lilypadSpawner1C, 0.85f);
        break;
      case 5:
        yield return new HorizontalLineSpawner(CommonPlatformSpawner.lilypadSpawner, 0.85f);
        break;
      case 6:
        yield return new HorizontalLineSpawner(CommonPlatformSpawner.stoneSpawner1C, 0.85f);
        break;
      case 7:
        yield return new HorizontalLineSpawner(CommonPlatformSpawner.bubbleSpawner, 0.85f);
        break;
      case 8:
        yield return new HorizontalLineSpawner(CommonPlatformSpawner.lilypadSpawner, 0.85f);
        break;
    }
  }
}
