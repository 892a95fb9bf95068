// Stand-in for Photon PUN's PhotonTargets, the same as src/PhotonTargets.cs (left out of the game's build).
public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered,
	AllViaServer,
	AllBufferedViaServer
}
