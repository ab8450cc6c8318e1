/*
 * Puts objects on physics layers by the cell of the ground they stand on (4 x 4 cells of 100 m
 * from x = -200, z = 200), and lets only objects in the same or neighbouring cells collide.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ObjectLayerManager {

	public static List<GameObject> gameObjects = new List<GameObject>();

	private const int CELL_NUM = 4;
	private const float CELL_SIZE = 100f;
	private const float LEFT = -200f;
	private const float TOP = 200f;
	// The cells take the last 16 user layers.
	private const int FIRST_CELL_LAYER = 32 - CELL_NUM * CELL_NUM;

	private static int[] colideLayers;

	public static void InitColideLayer() {
		colideLayers = new int[CELL_NUM * CELL_NUM];
		for (int i = 0; i < colideLayers.Length; i++) {
			colideLayers[i] = FIRST_CELL_LAYER + i;
		}
	}

	public static void SetIgnoreLayer() {
		for (int i = 0; i < colideLayers.Length; i++) {
			for (int j = i + 1; j < colideLayers.Length; j++) {
				bool neighbour = Mathf.Abs(i % CELL_NUM - j % CELL_NUM) <= 1 && Mathf.Abs(i / CELL_NUM - j / CELL_NUM) <= 1;
				Physics.IgnoreLayerCollision(colideLayers[i], colideLayers[j], !neighbour);
			}
		}
	}

	public static void UpdateLayer() {
		foreach (GameObject go in gameObjects) {
			Vector3 pot = go.transform.position;
			int cellX = Mathf.Clamp((int)((pot.x - LEFT) / CELL_SIZE), 0, CELL_NUM - 1);
			int cellZ = Mathf.Clamp((int)((TOP - pot.z) / CELL_SIZE), 0, CELL_NUM - 1);
			go.layer = colideLayers[cellZ * CELL_NUM + cellX];
		}
	}
}
