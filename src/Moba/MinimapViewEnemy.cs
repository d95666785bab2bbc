/*
 * Decides which enemy minimap points are visible. Every frame, once the minimap has a local
 * observer and updates are enabled, it takes two snapshots: living allied observers, and valid
 * enemy points. Each enemy point within view range of any ally is marked visible and dropped from
 * the search. Points left over are hidden. The loop spreads its distance checks across frames with
 * an iteration budget.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Moba
{
    public class MinimapViewEnemy : MonoBehaviour
    {
		public int maxIterations = 50;

		public MinimapController minimap;

		private MobaController mobaController;
		private HeroContend heroContend;
		private int Iteration;


		public void Init()
		{
			mobaController = MobaController.instance;
			heroContend = HeroContend.instance;

			StartCoroutine(FindEnemy());
		}

		public IEnumerator FindEnemy()
		{
			while (true)
			{
				yield return null;

				// Nothing can be classified as ally or enemy until the local player's observer
				// exists.
				if (!minimap.localObserver) { continue; }

				if (minimap.enableUpdate)
				{
					Iteration = 0;

					List<NetObserver> heroAlly = heroContend.AllObservers().FindAll((p) => {

						return p && p.characterTeam == minimap.localObserver.characterTeam && !p.IsDead() ;
					});

					// The snapshots are taken on separate frames, so objects can die in between;
					// that is why validity is checked again below.
					yield return null;

					List<Point> pointsEnemy = minimap.pointsEnemyView.FindAll((p) => {

						return p && p.IsValid();
					});

					yield return null;

					foreach (NetObserver ally in heroAlly)
					{
						if(!ally || ally.IsDead())
						{
							continue;
						}

						Vector3 positionView = ally.transform.position;
						float distanceView = mobaController.distanceView;


						for (int i = 0; i < pointsEnemy.Count; i++)
						{
							if (pointsEnemy[i].IsValid())
							{
								float distance = (positionView - pointsEnemy[i].hero.transform.position).sqrMagnitude;
								// The comparison uses squared length, so distanceView is a squared
								// distance. A value of 100 reveals enemies within 10 units.
								if (distance < distanceView)
								{
									pointsEnemy[i].visible = true;
									// A point that has been seen is removed so later allies skip
									// it, and i-- keeps the next point from being skipped.
									pointsEnemy.RemoveAt(i); i--;
								}
							}

							if (!ValidIteration())
							{
								yield return null;
							}
						}
					}

					// Whatever no ally came near is hidden until a later pass sees it.
					foreach (Point point in pointsEnemy)
					{
						point.visible = false;
					}
				}
			}
		}


		private bool ValidIteration()
		{
			Iteration++;
			if (Iteration > maxIterations)
			{
				Iteration = 0;
				return false;
			}
			return true;
		}
	}
}
