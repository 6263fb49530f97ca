// The game's own small enums, shared by the menus, the snail and the race.

public enum SelectedPartMode
{
	NONE,
	HEAD,
	BODY,
	SHELL,
	SKIN,
	ADORNMENT,
	EXTENSION
}

public enum BlendDirection
{
	FORWARD,
	BACKWARD
}

public enum AudioType
{
	MUSIC,
	RACE_MUSIC,
	EFFECTS
}

public enum TFontType
{
	Default,
	Title
}

public enum RACE_START_MODE
{
	DEBUG,
	FROM_MENU
}
