/*
 * Streams the level along z. As playerTransform advances, a tile of length 22 or a sea piece of
 * length 270 is spawned ahead and the oldest one deleted, keeping 20 tiles and 2 sea pieces.
 * Streaming stops while paused. From 5 seconds in, CreateObstacle runs every 11 seconds and picks
 * obstacles by score.
 */
using System.Collections.Generic;
using UnityEngine;

public class tileManager : MonoBehaviour {
	public GameObject[] tilePrefabs, tileLaut, Obstacle;
	public GameObject belakang;
	public static Transform playerTransform;
	private float spawnZ, spawnLautZ = -270, tileLength = 22, lautLength = 270, safeZone = 50.0f, safeZoneLaut = 540;
	private int amnTilesOnScreen = 20, amnLautsOnScreen = 2, lastPrefabIndex;
	private float animationDuration = 5f;
	
	private List<GameObject> activeTiles, activeLaut;
	
	private int[] Obs = new int [3] {0,1,2};
    int panggilObs;

	void Start () {

		

		activeTiles = new List<GameObject>();
		activeLaut = new List<GameObject>();

			// The first four tiles use prefab 0; later ones come from RandomPrefabIndex.
			for (int i = 0; i< amnTilesOnScreen; i ++)
			{
			if (i <= 3)
			{SpawnTileNormal();}
			else
			{SpawnTile();}
			}

			for (int i = 0; i< amnLautsOnScreen; i ++)
			{
			SpawnLaut();
			}

			InvokeRepeating("CreateObstacle", animationDuration, 11f);

			
			
	}
	
	void Update () {
		if (scoreDanPeluru.pause == false)
		{
			// After the two starting pieces spawnLautZ is 270, so 270 - 2 * 270 = -270. The first
			// swap comes once the player passes z 270, then every 270 after that.
			if (playerTransform.position.z - safeZoneLaut > (spawnLautZ - amnLautsOnScreen * lautLength))
		{
			SpawnLaut();
			DeleteLaut();
		}

		// After the 20 starting tiles spawnZ is 440, so 440 - 20 * 22 = 0. The first swap comes
		// once the player passes z 50, then every 22 after that.
		if (playerTransform.position.z - safeZone > (spawnZ - amnTilesOnScreen * tileLength))
		{
			SpawnTile();
			DeleteTiles();
		}
		
		}
		
		}

	private void SpawnTileNormal(int prefabIndex = -1)
	{GameObject go;

		
		go = Instantiate(tilePrefabs[0]);
		go.transform.SetParent(transform);
		go.transform.position = Vector3.forward * spawnZ;
		spawnZ += tileLength;
		// z is read after spawnZ advances, so the first tile is placed at z 22.
		go.transform.position = new Vector3(-7.1f, -9.7f, spawnZ);
		 
		activeTiles.Add(go);
	}

	private void SpawnTile(int prefabIndex = -1)
	{GameObject go;

		
		go = Instantiate(tilePrefabs[RandomPrefabIndex()]);
		go.transform.SetParent(transform);
		go.transform.position = Vector3.forward * spawnZ;
		spawnZ += tileLength;
		go.transform.position = new Vector3(-7.1f, -9.7f, spawnZ);
		 
			
		
		activeTiles.Add(go);
		
		
		
		
	}
	

	private void SpawnLaut (int lautIndex = -1)
	{GameObject go;
		
		go = Instantiate(tileLaut[0]);
		go.transform.position = Vector3.forward * spawnLautZ;
		spawnLautZ += lautLength;
		go.transform.position = new Vector3(-13.3f, -5, spawnLautZ);
		
		activeLaut.Add(go);
	}
	private void DeleteTiles()
	{
		 // After the intro, this also deletes the starting backdrop.
		 if (Time.timeSinceLevelLoad > animationDuration)
		{Destroy(belakang);}
		
		Destroy(activeTiles[0]);
		activeTiles.RemoveAt( 0 );
		
		
	}

	private void DeleteLaut()
	{

		Destroy(activeLaut[0]);
		activeLaut.RemoveAt( 0 );
		
	}
	private int RandomPrefabIndex()
	{
		if (tilePrefabs.Length <= 1)
		{
			return 0;
		}

		int randomIndex = lastPrefabIndex;
		
		while(randomIndex == lastPrefabIndex)
		{
			// Starting at 1 leaves prefab 0 to SpawnTileNormal, and redrawing keeps the same
			// prefab from following itself.
			randomIndex = Random.Range(1,tilePrefabs.Length);
		}
		lastPrefabIndex = randomIndex;
		return randomIndex;
	}
	

	private void CreateObstacle()
	{
		if (scoreDanPeluru.score > 100)

		{

			// Above 100, the three obstacles are reshuffled at the start of each round of three,
			// so each spawns once per round.
			if (panggilObs == 0)
			{
			for (int i = Obs.Length-1; i > 0; i--)
			{
				int j = Random.Range(0, i + 1);
				int temp = Obs[i];
				Obs[i] = Obs[j];
				Obs[j] = temp;
			}
			
			}
			for (int i = 0; i < Obs.Length; i++)
			{print(Obs[i]);}
			
			int panggilObs1 = Obs[panggilObs];
			Instantiate(Obstacle[panggilObs1]);
			
			print(panggilObs1);
			print(panggilObs);
		
			panggilObs ++;
			if (panggilObs > 2)
			{
				
				
				
				panggilObs = 0;
				
				
				
			}
			
			
		}else
		if (scoreDanPeluru.score > 70)
		{
			// This yields 0 or 1; with a shield active, only obstacle 0 spawns.
			int panggilObs1 = Random.Range(0,2);
			if (scoreDanPeluru.shield == false)
			{
			Instantiate(Obstacle[panggilObs1]);
			}else
			{Instantiate(Obstacle[0]);}
		}else
		if (scoreDanPeluru.score > 30)
		{
			Instantiate(Obstacle[0]);
		}
	}
	
	private void Shuffle(int[] a)
	{
		for (int i = a.Length - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			int temp = a[i];
			a[i] = a[j];
			a[j] = temp;
		}
		int panggilObs1 = a[0];
		print(panggilObs1);
		
		 Instantiate(Obstacle[panggilObs1]);



	}
	
		
	
}
