/// <summary>
/// Named states and options shared by the game and its networking code. The game values cover when
/// a slot's vehicles swerve, bike audio, smoke and rider states, game mode and state, and touch
/// phases. The networking values cover connection, peer, matchmaking, logging, RPC targets and view
/// sync. Every member has an explicit value, so reordering members keeps their numbers.
/// </summary>
public enum AtStatergies
{
	/// <summary>
	/// GiveLive picks this when the slot is ahead of the bike; a vehicle then swerves once its z
	/// distance to the bike drops below the next threshold.
	/// </summary>
	FromFront = 0,
	/// <summary>
	/// Picked for slots at or behind the bike; the test becomes z distance greater than minus the
	/// next threshold.
	/// </summary>
	FromBack = 1
}

public enum BikeAudioStates
{
	Normal = 0,
	Nothing = 1,
	Start = 2,
	Stop = 3,
	Wheel = 4,
	Fall = 5
}

public enum BikeSmokeStates
{
	Nothing = 0,
	White = 1,
	Colour = 2
}

public enum BikerStates
{
	Nothing = 0,
	Started = 1,
	FallLeft = 2,
	FallRight = 3,
	Normal = 4
}

public enum ConnectionState
{
	Disconnected = 0,
	Connecting = 1,
	Connected = 2,
	Disconnecting = 3,
	InitializingApplication = 4
}

public enum DisconnectCause
{
	ExceptionOnConnect = 1023,
	SecurityExceptionOnConnect = 1022,
	TimeoutDisconnect = 1040,
	InternalReceiveException = 1039,
	DisconnectByServer = 1041,
	DisconnectByServerLogic = 1043,
	DisconnectByServerUserLimit = 1042,
	Exception = 1026,
	InvalidRegion = 32756,
	MaxCcuReached = 32757
}

public enum GameModes
{
	/// <summary>
	/// In single mode slots are built locally; otherwise new slots and swerves go out as RPCs.
	/// </summary>
	Single = 0,
	Multiple = 1
}

public enum GameStates
{
	Ready = 0,
	/// <summary>
	/// The vehicle manager only makes, moves and spawns slots while the state is Running.
	/// </summary>
	Running = 1,
	Paused = 2,
	Won = 3,
	Lost = 4
}

internal enum JoinType
{
	CreateGame = 0,
	JoinGame = 1,
	JoinRandomGame = 2
}

public enum MatchmakingMode : byte
{
	FillRoom = 0,
	SerialMatching = 1,
	RandomMatching = 2
}

public enum OnSerializeRigidBody
{
	OnlyVelocity = 0,
	OnlyAngularVelocity = 1,
	All = 2
}

public enum OnSerializeTransform
{
	OnlyPosition = 0,
	OnlyRotation = 1,
	OnlyScale = 2,
	PositionAndRotation = 3,
	All = 4
}

public enum PeerState
{
	Uninitialized = 0,
	PeerCreated = 1,
	Connecting = 2,
	Connected = 3,
	Queued = 4,
	Authenticated = 5,
	JoinedLobby = 6,
	DisconnectingFromMasterserver = 7,
	ConnectingToGameserver = 8,
	ConnectedToGameserver = 9,
	Joining = 10,
	Joined = 11,
	Leaving = 12,
	DisconnectingFromGameserver = 13,
	ConnectingToMasterserver = 14,
	ConnectedComingFromGameserver = 15,
	QueuedComingFromGameserver = 16,
	Disconnecting = 17,
	Disconnected = 18,
	ConnectedToMaster = 19
}

public enum PhotonLogLevel
{
	ErrorsOnly = 0,
	Informational = 1,
	Full = 2
}

public enum PhotonTargets
{
	/// <summary>
	/// InsertSlot and DivertTrack are sent with All, so the sending peer applies them as well.
	/// </summary>
	All = 0,
	Others = 1,
	MasterClient = 2,
	AllBuffered = 3,
	OthersBuffered = 4
}

public enum TouchStates
{
	No = 0,
	Begin = 1,
	Hold = 2,
	End = 3
}

public enum ViewSynchronization
{
	Off = 0,
	ReliableDeltaCompressed = 1,
	Unreliable = 2
}
