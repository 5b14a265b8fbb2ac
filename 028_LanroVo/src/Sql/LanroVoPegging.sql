CREATE PROCEDURE LanroVoPegging
    @LastCode nvarchar(8),
    @WhsList nvarchar(4000)
AS
-- Pegs the open supplies of the listed warehouses to their open demands, item by item: demands
-- in order of date, priority and code take the supplies in order of priority, due date and code,
-- first come first served. Each pairing of a demand and a supply becomes a result row numbered on
-- from @LastCode, and the pegged quantities are added to the demands and supplies.
INSERT INTO [@LBSIPEGR] (Code, Name, U_ItemCode, U_DemType, U_DemWhsCode, U_DemDue, U_DemObjId, U_DemPri,
    U_DemQtyReq, U_DemDocNum, U_DemLineNum, U_DemDocEntry, U_DemOrdDate, U_DemActQty, U_DemParItem,
    U_DemParType, U_DemParDocNum, U_DemParDocEntry, U_SupType, U_SupWhsCode, U_SupDue, U_SupObjId,
    U_SupPri, U_SupQtyPeg, U_SupDocNum, U_SupLineNum, U_SupDocEntry, U_SupParItem, U_SupParType,
    U_SupParDocNum, U_SupParDocEntry, U_PegDate)
SELECT printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY D.Code, S.Code)),
    printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY D.Code, S.Code)),
    D.U_ItemCode, D.U_DemType, D.U_DemWhsCode, D.U_DemDate, D.U_DemObjId, D.U_DemPri,
    D.U_DemQtyReq, D.U_DemDocNum, D.U_DemLineNum, D.U_DemDocEntry, D.U_DemOrdDate, D.U_DemActQty, D.U_DemParItem,
    D.U_DemParType, D.U_DemParDocNum, D.U_DemParDocEntry, S.U_SupType, S.U_SupWhsCode, S.U_SupDue, S.U_SupObjId,
    S.U_SupPri, min(D.Upto, S.Upto) - max(D.Upto - D.Rest, S.Upto - S.Rest), S.U_SupDocNum, S.U_SupLineNum, S.U_SupDocEntry,
    S.U_SupParItem, S.U_SupParType, S.U_SupParDocNum, S.U_SupParDocEntry, GETDATE()
FROM (SELECT PEGD.*, U_DemQtyReq - U_DemQtyPeg AS Rest,
             SUM(U_DemQtyReq - U_DemQtyPeg) OVER (PARTITION BY U_ItemCode ORDER BY U_DemDate, U_DemPri, Code ROWS UNBOUNDED PRECEDING) AS Upto
      FROM [@LBSIPEGD] PEGD
      WHERE U_DemQtyReq > U_DemQtyPeg AND instr('|' || @WhsList || '|', '|' || U_DemWhsCode || '|') > 0) D
INNER JOIN (SELECT PEGS.*, U_SupQtyDue - U_SupQtyPeg AS Rest,
                   SUM(U_SupQtyDue - U_SupQtyPeg) OVER (PARTITION BY U_ItemCode ORDER BY U_SupPri, U_SupDue, Code ROWS UNBOUNDED PRECEDING) AS Upto
            FROM [@LBSIPEGS] PEGS
            WHERE U_SupQtyDue > U_SupQtyPeg AND instr('|' || @WhsList || '|', '|' || U_SupWhsCode || '|') > 0) S
    ON S.U_ItemCode = D.U_ItemCode AND S.Upto - S.Rest < D.Upto AND D.Upto - D.Rest < S.Upto;
UPDATE [@LBSIPEGD]
SET U_DemQtyPeg = U_DemQtyPeg + IFNULL((SELECT SUM(R.U_SupQtyPeg) FROM [@LBSIPEGR] R
        WHERE R.Code > @LastCode AND R.U_ItemCode = [@LBSIPEGD].U_ItemCode AND R.U_DemType IS [@LBSIPEGD].U_DemType
          AND R.U_DemWhsCode IS [@LBSIPEGD].U_DemWhsCode AND R.U_DemDue IS [@LBSIPEGD].U_DemDate
          AND R.U_DemPri IS [@LBSIPEGD].U_DemPri AND R.U_DemDocNum IS [@LBSIPEGD].U_DemDocNum
          AND R.U_DemLineNum IS [@LBSIPEGD].U_DemLineNum AND R.U_DemDocEntry IS [@LBSIPEGD].U_DemDocEntry
          AND R.U_DemParDocNum IS [@LBSIPEGD].U_DemParDocNum), 0)
WHERE U_DemQtyReq > U_DemQtyPeg AND instr('|' || @WhsList || '|', '|' || U_DemWhsCode || '|') > 0;
UPDATE [@LBSIPEGS]
SET U_SupQtyPeg = U_SupQtyPeg + IFNULL((SELECT SUM(R.U_SupQtyPeg) FROM [@LBSIPEGR] R
        WHERE R.Code > @LastCode AND R.U_ItemCode = [@LBSIPEGS].U_ItemCode AND R.U_SupType IS [@LBSIPEGS].U_SupType
          AND R.U_SupWhsCode IS [@LBSIPEGS].U_SupWhsCode AND R.U_SupDue IS [@LBSIPEGS].U_SupDue
          AND R.U_SupDocNum IS [@LBSIPEGS].U_SupDocNum AND R.U_SupLineNum IS [@LBSIPEGS].U_SupLineNum
          AND R.U_SupDocEntry IS [@LBSIPEGS].U_SupDocEntry), 0)
WHERE U_SupQtyDue > U_SupQtyPeg AND instr('|' || @WhsList || '|', '|' || U_SupWhsCode || '|') > 0;
