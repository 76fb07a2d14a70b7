/*
 * Keeps a tile's chosen flag and its particle player. Initialise must run before
 * TileParticlePlayer is used, because it fetches that component and initialises it.
 */
using DG.Tweening;
using UnityEngine;
#pragma warning disable 0649

public class TkBaseTile : MonoBehaviour
{
	public bool BChosen { get { return bChosen; } set { bChosen = value; } }

	public TkParticlePlayer TileParticlePlayer { get { return tileParticlePlayer;} }

	private TkParticlePlayer tileParticlePlayer;
	private bool bChosen;

	public void Initialise()
	{
		tileParticlePlayer = GetComponent<TkParticlePlayer>();
		tileParticlePlayer.Initialise();
	}
}
