/*
 * Stand-in for overLIB's overlib_shadow.js: defines the command names of that plug-in.
 */
olDefine(["SHADOW", "SHADOWCOLOR", "SHADOWIMAGE", "SHADOWOPACITY", "SHADOWX", "SHADOWY"]);
