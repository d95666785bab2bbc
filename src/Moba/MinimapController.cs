/*
 * Draws every networked observer as a pooled icon on a minimap. After the local player's observer
 * exists, each newly announced observer gets a Point. The Point is queued either as always shown
 * (allies and enemy structures) or as shown only when seen (other enemies). Once InitGame fires, a
 * coroutine moves the queues into live lists each frame, computes positions a few points per
 * frame, then applies them one frame later. MinimapViewEnemy sets the visible flag on enemy
 * points, and EventEndGame stops all of it.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Moba
{
    public class MinimapController : UI_GamePlay
    {

		public MinimapViewEnemy viewEnemy;
		public Point pointPrefab;

		public List<Point> cacheAllwayShow;
		public List<Point> cacheEnemyView;

		public List<Point> pointsRecicle;
		public List<Point> pointsAllwayVisible;
		public List<Point> pointsEnemyView;

		public float dimensions = 1;

		public int maxIterations = 50;

		public NetObserver localObserver;
		public bool enableUpdate;

		
		private RectTransform rt;
		private int Iteration;


		#region MONOBEHAVIOUR

		/// <summary>
		/// World units per minimap pixel. For example, dimensions 200 on a 100-pixel-wide rect
		/// gives 0.5, so a hero at world x 40 maps to anchored x 80.
		/// </summary>
		public float Dimension
		{
			get
			{
				return dimensions / rt.rect.width;
			}
		}

		private void Start()
		{
			// The panel starts hidden and inactive; InitGame reactivates it when the match begins.
			rt = transform as RectTransform;

			pointPrefab.gameObject.SetActive(false);
			gameObject.SetActive(false);
			GameEvent.AddEventInitGame(InitGame);
			GameEvent.AddEventEndGame(EventEndGame);

			CoroutineLive.Start(HeroContend.LocalObserverPlayerActive((observer)=> { OnLocalObserver(observer); }));
		}

		private void OnLocalObserver(NetObserverPlayer localObserver)
		{
			this.localObserver = localObserver;
			HeroContend.instance.AddEventNewObserver((observer) => { OnNewObserver(observer); });
		}

		public void OnNewObserver(NetObserver observer)
		{
			if (!localObserver) { return; }
			if (!observer) { return; }


			// Allies and enemy structures start visible and never depend on sight. Enemy heroes
			// and creeps start hidden until MinimapViewEnemy finds them near an ally.
			if (observer.characterTeam == localObserver.characterTeam)
			{
				cacheAllwayShow.Add(CreatePoint(observer, true));
			}
			else
			{
				NetObserverIA observerIA = observer as NetObserverIA;

				if (observerIA)
				{
					if(observerIA.typeIA == TypeIA.Structure)
					{
						cacheAllwayShow.Add(CreatePoint(observer, true));
					}
					else
					{
						cacheEnemyView.Add(CreatePoint(observer, false));
					}
				}
				else
				{
					cacheEnemyView.Add(CreatePoint(observer, false));
				}
			}
		}

		private Point CreatePoint(NetObserver observer, bool initVisible)
		{
			Point point = null;

			// Recycled points are reused before any new instance is made, taking them from the
			// front of the pool.
			if (pointsRecicle.Count == 0)
			{
				point = Instantiate(pointPrefab, transform);
			}
			else
			{
				point = pointsRecicle[0];
				pointsRecicle.RemoveAt(0);
			}

			point.Init(observer, this, initVisible);

			return point;
		}

		IEnumerator CoroutineUpdate()
		{
			while (true)
			{
				if (enableUpdate)
				{
					Iteration = 0;

					List<Point> listRender = new List<Point>();

					// New points wait in the cache lists and are merged only here, so the live
					// lists never change while CalculatePoint is between yields.
					foreach (Point point in cacheAllwayShow)
					{
						pointsAllwayVisible.Add(point);
					}
					cacheAllwayShow.Clear();

					foreach (Point point in cacheEnemyView)
					{
						pointsEnemyView.Add(point);
					}

					cacheEnemyView.Clear();

					yield return CalculatePoint(pointsAllwayVisible, listRender);
					yield return CalculatePoint(pointsEnemyView, listRender);

					// Positions are applied one frame after they are calculated, and only for
					// points that passed ApplyCalculate.
					yield return null;

					foreach (Point point in listRender)
					{
						point.Renderer();
					}
				}

				yield return null;
			}
		}

		/// <summary>
		/// Time-slices the work: once ValidIteration's budget runs out, it waits a frame before
		/// continuing. A point that fails ApplyCalculate is hidden. A point whose hero was
		/// destroyed is disabled, moved to the recycle pool and removed, and i-- keeps the next
		/// element from being skipped.
		/// </summary>
		IEnumerator CalculatePoint(IList<Point> points, ICollection<Point> listRender)
		{
			for (int i = 0; i < points.Count; i++)
			{
				if (!ValidIteration())
				{
					yield return null;
				}

				if (points[i].ApplyCalculate())
				{
					listRender.Add(points[i]);
				}
				else
				{
					points[i].Disable();
				}

				if (points[i].NeedRemove())
				{
					points[i].Disable();
					pointsRecicle.Add(points[i]);
					points.RemoveAt(i); i--;
				}
			}
		}

		/// <summary>
		/// StopAllCoroutines also ends the update loop, which never exits on its own.
		/// </summary>
		private void EventEndGame(int teamVictory)
		{
			enableUpdate = false;
			StopAllCoroutines();
			Hide();
		}

		private void InitGame()
		{
			gameObject.SetActive(true);
			enableUpdate = true;
			StartCoroutine(CoroutineUpdate());

			viewEnemy.Init();
		}

		#endregion

		/// <summary>
		/// The counter is reset only once per pass, so both lists share one budget. With
		/// maxIterations 50, calls 1–50 return true and call 51 returns false and restarts the
		/// count.
		/// </summary>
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
