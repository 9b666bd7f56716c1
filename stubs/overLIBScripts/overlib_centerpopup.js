/*
 * Stand-in for overLIB's overlib_centerpopup.js: defines the command names of that plug-in.
 */
olDefine(["CENTERPOPUP", "CENTEROFFSET"]);
