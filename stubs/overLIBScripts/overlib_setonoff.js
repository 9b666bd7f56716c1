/*
 * Stand-in for overLIB's overlib_setonoff.js: defines the command names of that plug-in.
 */
olDefine(["SETON", "SETOFF"]);
