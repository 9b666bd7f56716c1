/*
 * Stand-in for overLIB's overlib_anchor.js: defines the command names of that plug-in.
 */
olDefine(["ANCHOR", "ANCHORX", "ANCHORY", "NOANCHORWARN", "ANCHORALIGN"]);
