// Raised when a skill's cool time is over (SkillDataInfo).
public delegate void ReadySkillEventHandler();
