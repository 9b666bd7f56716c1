/*
 * Stand-in for overLIB's overlib_crossframe.js: defines the command names of that plug-in.
 */
olDefine(["FRAME"]);
