/*
 * Stand-in for overLIB's overlib_overtwo.js: defines the plug-in's command names and gives
 * overlib2 and nd2, a second popup that leaves the first one open.
 */
olDefine(["PUID", "IDALERT", "CAPALIGN", "TEXTALIGN"]);

function overlib2() {
	return olShow("overDiv2", arguments);
}

function nd2() {
	return olHide("overDiv2");
}
