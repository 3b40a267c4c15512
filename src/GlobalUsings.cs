// Names the scripts use for types that live under another name or namespace.
global using RenveVel;
global using DorneTra;
global using PRIROLIOGameModel = BSKGameModel;
global using PRIROLIOSceneManager = BSKSceneManager;
